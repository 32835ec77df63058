/*
 * Wraps an AvalonEdit text editor as a dock document whose Code property stays in sync with the
 * editor text in both directions, with Lua syntax highlighting loaded from an embedded definition.
 * Edits in the editor push text into Code, and outside changes to Code replace the editor text. A
 * shared flag stops each update from echoing back.
 */
using AvalonDock;
using System;
using System.Windows;
using System.Windows.Controls;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Wpf;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using System.Xml;
using System.IO;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for CodeDocument.xaml
	/// </summary>
	public partial class CodeDocument : DocumentContent
	{
		/// <summary>
		/// True while one side is copying text to the other, so the change event this causes on the
		/// other side is ignored.
		/// </summary>
		private bool m_codeChanging;

		/// <summary>
		/// Binds two-way by default, so editor edits reach the bound source without an explicit
		/// Mode.
		/// </summary>
		public static readonly DependencyProperty CodeProperty = DependencyProperty.Register( "Code", typeof( string ), typeof( CodeDocument ), new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCodeChanged ) );

		public string Code
		{
			get { return (string)GetValue( CodeProperty ); }
			set { SetValue( CodeProperty, value ); }
		}

		public CodeDocument()
		{
			InitializeComponent();

			IHighlightingDefinition luaHighlightingDefinition;
			using( Stream s = typeof( CodeDocument ).Assembly.GetManifestResourceStream( "LorroRex.Urwigo.CodeEdit.LuaHighlighting.xshd" ) )
			{
				if( s == null )
					throw new InvalidOperationException( "Could not find embedded resource" );
				using( XmlReader reader = new XmlTextReader( s ) )
				{
					luaHighlightingDefinition = HighlightingLoader.Load( reader, HighlightingManager.Instance );
				}
			}
			// and register it in the HighlightingManager
			HighlightingManager.Instance.RegisterHighlighting( "Custom Highlighting", new[] { ".lua" }, luaHighlightingDefinition );
			textEditor.SyntaxHighlighting = luaHighlightingDefinition;

			textEditor.Document.TextChanged += Document_TextChanged;
		}

		private void Document_TextChanged( object sender, EventArgs e )
		{
			if( m_codeChanging )
				return;

			m_codeChanging = true;
			try
			{
				Code = textEditor.Document.Text;
			}
			finally
			{
				m_codeChanging = false;
			}
		}

		private static void OnCodeChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			CodeDocument doc = (CodeDocument)d;
			if( doc.m_codeChanging )
				return;

			doc.m_codeChanging = true;
			try
			{
				// A null Code clears the editor.
				doc.textEditor.Document.Text = ( e.NewValue ?? "" ).ToString();
			}
			finally
			{
				doc.m_codeChanging = false;
			}
		}
	}
}
