namespace LorroRex.Diagrams
{
	/// <summary>
	/// A validation error together with the action it concerns.
	/// </summary>
	public class ActionValidationEntry
	{
		private readonly ActionBase m_action;
		private readonly ActionValidationError m_error;

		/// <summary>
		/// Creates an entry for <paramref name="error"/> of <paramref name="action"/>.
		/// </summary>
		public ActionValidationEntry(ActionBase action, ActionValidationError error)
		{
			m_action = action;
			m_error = error;
		}

		/// <summary>
		/// Gets the action the error concerns.
		/// </summary>
		public ActionBase Action
		{
			get { return m_action; }
		}

		/// <summary>
		/// Gets the error.
		/// </summary>
		public ActionValidationError Error
		{
			get { return m_error; }
		}

		/// <summary>
		/// Returns the action name and the error text.
		/// </summary>
		public override string ToString()
		{
			return m_action + ": " + m_error;
		}
	}
}
