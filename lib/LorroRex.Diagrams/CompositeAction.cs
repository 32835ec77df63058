using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroRex.Wpf.ObjectModel;

namespace LorroRex.Diagrams
{
	/// <summary>
	/// An action holding an ordered list of child actions (a block of statements, the branches of a choice, the operands
	/// of an operator). Children get this action as their <see cref="ActionBase.Parent"/>; list changes are undoable.
	/// </summary>
	public abstract class CompositeAction : CompositeActionBase
	{
		private readonly ActionCollection m_actions;

		/// <summary>
		/// Creates an action with an empty list.
		/// </summary>
		protected CompositeAction()
		{
			m_actions = new ActionCollection(this);
		}

		/// <summary>
		/// Gets the ordered child actions.
		/// </summary>
		public ObservableCollection<ActionBase> Actions
		{
			get { return m_actions; }
		}

		/// <summary>
		/// Returns the enabled child actions in order.
		/// </summary>
		public IEnumerable<ActionBase> GetEnabledActions()
		{
			return m_actions.Where(x => x.Enabled);
		}

		/// <summary>
		/// Returns whether the designer inserts <paramref name="action"/> into <see cref="Actions"/> at the drop position
		/// (true by default) instead of calling <see cref="AddAction"/>.
		/// </summary>
		public virtual bool ShouldAddOrdered(ActionBase action)
		{
			return true;
		}

		/// <summary>
		/// Adds <paramref name="action"/> at the end of <see cref="Actions"/>.
		/// </summary>
		public override void AddAction(ActionBase action)
		{
			m_actions.Add(action);
		}

		/// <summary>
		/// Validates every enabled child action.
		/// </summary>
		protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context, validationErrors);

			foreach (ActionBase action in m_actions.ToArray())
			{
				action.Validate(context);
			}
		}

		private sealed class ActionCollection : UndoableObservableCollection<ActionBase>
		{
			private readonly CompositeAction m_owner;

			public ActionCollection(CompositeAction owner)
			{
				m_owner = owner;
			}

			protected override void OnAttached(ActionBase item)
			{
				base.OnAttached(item);
				item.SetParent(m_owner);
			}

			protected override void OnDetached(ActionBase item)
			{
				base.OnDetached(item);
				if (item.Parent == m_owner)
					item.SetParent(null);
			}
		}
	}
}
