using System.Collections.Generic;

namespace LorroRex.Diagrams
{
	/// <summary>
	/// Context of one validation run over an action tree: collects the errors that every validated action reports.
	/// Applications derive from it to pass their own state down to the actions.
	/// </summary>
	public class ActionValidationContext
	{
		private readonly List<ActionValidationEntry> m_errors = new List<ActionValidationEntry>();

		/// <summary>
		/// Gets the action the run started with (the first action validated with this context).
		/// </summary>
		public ActionBase RootAction { get; internal set; }

		/// <summary>
		/// Gets the errors and warnings collected so far, in validation order.
		/// </summary>
		public IList<ActionValidationEntry> Errors
		{
			get { return m_errors; }
		}

		/// <summary>
		/// Called after <paramref name="action"/> has been validated, with the errors it reported; the base adds them to
		/// <see cref="Errors"/>.
		/// </summary>
		protected internal virtual void OnActionValidated(ActionBase action, ActionValidationErrorCollection errors)
		{
			m_errors.AddRange(errors);
		}
	}
}
