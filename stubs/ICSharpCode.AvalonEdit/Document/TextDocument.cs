// Stand-in for AvalonEdit's ICSharpCode.AvalonEdit.Document.TextDocument (written from Urwigo's callers).
using System;

namespace ICSharpCode.AvalonEdit.Document
{
	/// <summary>
	/// The text edited by a <see cref="TextEditor"/>.
	/// </summary>
	public class TextDocument
	{
		private string m_text = "";

		/// <summary>
		/// Raised after the text has changed.
		/// </summary>
		public event EventHandler TextChanged;

		/// <summary>
		/// Gets or sets the whole text; null is taken as empty.
		/// </summary>
		public string Text
		{
			get { return m_text; }
			set
			{
				value = value ?? "";
				if (value == m_text)
					return;
				m_text = value;
				EventHandler handler = TextChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}
	}
}
