// Stand-in for AvalonEdit's ICSharpCode.AvalonEdit.TextEditor (written from Urwigo's callers): a monospaced plain-text
// editor kept in step with its TextDocument; the syntax highlighting is held but does not colour the text.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit
{
	/// <summary>
	/// A code editor: edits the text of its <see cref="Document"/>.
	/// </summary>
	public class TextEditor : Control
	{
		private readonly TextBox m_textBox;
		private readonly TextDocument m_document = new TextDocument();
		private bool m_updating;

		/// <summary>Identifies the <see cref="SyntaxHighlighting"/> dependency property.</summary>
		public static readonly DependencyProperty SyntaxHighlightingProperty = DependencyProperty.Register("SyntaxHighlighting",
			typeof(IHighlightingDefinition), typeof(TextEditor),
			new PropertyMetadata(null));

		/// <summary>
		/// Creates an editor with an empty document.
		/// </summary>
		public TextEditor()
		{
			FontFamily = new FontFamily("Consolas, Courier New");
			m_textBox = new TextBox
			{
				AcceptsReturn = true,
				AcceptsTab = true,
				TextWrapping = TextWrapping.NoWrap,
				HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
				VerticalScrollBarVisibility = ScrollBarVisibility.Auto
			};
			AddVisualChild(m_textBox);
			m_textBox.TextChanged += delegate { Copy(() => m_document.Text = m_textBox.Text); };
			m_document.TextChanged += delegate { Copy(() => m_textBox.Text = m_document.Text); };
		}

		/// <summary>
		/// Gets the document being edited.
		/// </summary>
		public TextDocument Document
		{
			get { return m_document; }
		}

		/// <summary>
		/// Gets or sets the highlighting definition of the edited language.
		/// </summary>
		public IHighlightingDefinition SyntaxHighlighting
		{
			get { return (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
			set { SetValue(SyntaxHighlightingProperty, value); }
		}

		/// <summary>
		/// Gets the number of visual children: the text box.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get { return 1; }
		}

		/// <summary>
		/// Gets the text box.
		/// </summary>
		protected override Visual GetVisualChild(int index)
		{
			if (index != 0)
				throw new ArgumentOutOfRangeException("index");
			return m_textBox;
		}

		/// <summary>
		/// Measures the text box.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			m_textBox.Measure(constraint);
			return m_textBox.DesiredSize;
		}

		/// <summary>
		/// Gives the text box the whole area.
		/// </summary>
		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			m_textBox.Arrange(new Rect(arrangeBounds));
			return arrangeBounds;
		}

		/// <summary>
		/// Moves the keyboard focus into the text box.
		/// </summary>
		protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
			if (e.NewFocus == this)
				m_textBox.Focus();
		}

		private void Copy(Action copy)
		{
			if (m_updating)
				return;
			m_updating = true;
			try
			{
				copy();
			}
			finally
			{
				m_updating = false;
			}
		}
	}
}
