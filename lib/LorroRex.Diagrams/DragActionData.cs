using System;

namespace LorroRex.Diagrams
{
	/// <summary>
	/// Drag-and-drop payload carrying actions to an <see cref="ActionDesigner"/> (from the palette, the object tree or the
	/// designer itself).
	/// </summary>
	public class DragActionData
	{
		private readonly ActionBase[] m_actions;

		/// <summary>
		/// Creates a payload carrying <paramref name="actions"/>.
		/// </summary>
		public DragActionData(ActionBase[] actions)
		{
			if (actions == null)
				throw new ArgumentNullException("actions");
			m_actions = actions;
		}

		/// <summary>
		/// Gets the dragged actions.
		/// </summary>
		public ActionBase[] Actions
		{
			get { return m_actions; }
		}

		/// <summary>
		/// Gets the designer the drag started in, or null when it comes from outside.
		/// </summary>
		internal ActionDesigner Source { get; set; }
	}
}
