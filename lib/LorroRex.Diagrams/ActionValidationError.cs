using System.Windows;

namespace LorroRex.Diagrams
{
	/// <summary>
	/// An error or warning found by validation, optionally naming the property it concerns.
	/// </summary>
	public class ActionValidationError
	{
		private readonly string m_errorText;
		private readonly bool m_isWarning;
		private readonly DependencyProperty m_property;

		/// <summary>
		/// Creates an error about <paramref name="property"/> (may be null).
		/// </summary>
		public ActionValidationError(string errorText, bool isWarning, DependencyProperty property)
		{
			m_errorText = errorText;
			m_isWarning = isWarning;
			m_property = property;
		}

		/// <summary>
		/// Gets the text shown to the author.
		/// </summary>
		public string ErrorText
		{
			get { return m_errorText; }
		}

		/// <summary>
		/// Gets whether this is only a warning (it does not prevent compiling).
		/// </summary>
		public bool IsWarning
		{
			get { return m_isWarning; }
		}

		/// <summary>
		/// Gets the property the error concerns, or null.
		/// </summary>
		public DependencyProperty Property
		{
			get { return m_property; }
		}

		/// <summary>
		/// Returns the error text.
		/// </summary>
		public override string ToString()
		{
			return m_errorText;
		}
	}
}
