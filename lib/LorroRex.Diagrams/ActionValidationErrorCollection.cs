using System.Collections.ObjectModel;
using System.Windows;

namespace LorroRex.Diagrams
{
	/// <summary>
	/// The errors reported while validating one action; errors given without an action belong to that action.
	/// </summary>
	public class ActionValidationErrorCollection : Collection<ActionValidationEntry>
	{
		private readonly ActionBase m_action;

		/// <summary>
		/// Creates an empty collection for the errors of <paramref name="action"/>.
		/// </summary>
		public ActionValidationErrorCollection(ActionBase action)
		{
			m_action = action;
		}

		/// <summary>
		/// Adds an error of the validated action.
		/// </summary>
		public void Add(string errorText)
		{
			Add(m_action, errorText, false);
		}

		/// <summary>
		/// Adds an error or a warning of the validated action.
		/// </summary>
		public void Add(string errorText, bool isWarning)
		{
			Add(m_action, errorText, isWarning);
		}

		/// <summary>
		/// Adds an error of <paramref name="action"/>.
		/// </summary>
		public void Add(ActionBase action, string errorText)
		{
			Add(action, errorText, false);
		}

		/// <summary>
		/// Adds an error or a warning of <paramref name="action"/>.
		/// </summary>
		public void Add(ActionBase action, string errorText, bool isWarning)
		{
			Add(new ActionValidationEntry(action, new ActionValidationError(errorText, isWarning, (DependencyProperty)null)));
		}
	}
}
