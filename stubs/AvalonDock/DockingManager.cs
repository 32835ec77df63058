// Stand-in for AvalonDock 1.2's DockingManager (written from Urwigo's callers): hosts the layout, feeds the
// application's documents to the DocumentPane and asks the application to close them.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace AvalonDock
{
	/// <summary>
	/// The root of the docking layout. Its content is the layout (resizing panels and panes); the documents come from
	/// <see cref="DocumentsSource"/> and are shown in the first <see cref="DocumentPane"/> of the layout.
	/// </summary>
	public class DockingManager : ContentControl
	{
		/// <summary>Identifies the <see cref="DocumentsSource"/> dependency property.</summary>
		public static readonly DependencyProperty DocumentsSourceProperty = DependencyProperty.Register("DocumentsSource",
			typeof(IEnumerable), typeof(DockingManager),
			new PropertyMetadata(null, OnDocumentsSourceChanged));

		/// <summary>Identifies the <see cref="ActiveDocument"/> dependency property.</summary>
		public static readonly DependencyProperty ActiveDocumentProperty = DependencyProperty.Register("ActiveDocument",
			typeof(ManagedContent), typeof(DockingManager),
			new PropertyMetadata(null, OnActiveDocumentChanged));

		/// <summary>
		/// Raised when a document closes while the manager owns the documents itself (no <see cref="DocumentsSource"/>);
		/// the closing document is the <see cref="ActiveDocument"/>. Setting Cancel keeps it open.
		/// </summary>
		public event EventHandler<CancelEventArgs> DocumentClosing;

		/// <summary>
		/// Raised when a document asks to close while the documents come from <see cref="DocumentsSource"/>; the
		/// handler closes it by removing it from the source.
		/// </summary>
		public event EventHandler<RequestDocumentCloseEventArgs> RequestDocumentClose;

		/// <summary>
		/// Gets or sets the application's collection of <see cref="DocumentContent"/>s shown in the document pane.
		/// </summary>
		public IEnumerable DocumentsSource
		{
			get { return (IEnumerable)GetValue(DocumentsSourceProperty); }
			set { SetValue(DocumentsSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the document shown (selected) in its pane.
		/// </summary>
		public ManagedContent ActiveDocument
		{
			get { return (ManagedContent)GetValue(ActiveDocumentProperty); }
			set { SetValue(ActiveDocumentProperty, value); }
		}

		/// <summary>
		/// Hands the documents to the document pane of the new layout.
		/// </summary>
		protected override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);
			AttachDocuments();
		}

		/// <summary>
		/// Closes a document: asks the application through <see cref="RequestDocumentClose"/> when it owns the
		/// documents, otherwise raises <see cref="DocumentClosing"/> and removes the document from its pane.
		/// </summary>
		/// <returns>True if the document may be considered closed.</returns>
		internal bool CloseDocument(DocumentContent document)
		{
			if (DocumentsSource != null)
			{
				EventHandler<RequestDocumentCloseEventArgs> handler = RequestDocumentClose;
				if (handler == null)
					return false;
				RequestDocumentCloseEventArgs args = new RequestDocumentCloseEventArgs(document);
				handler(this, args);
				return !args.Cancel;
			}

			ActiveDocument = document;
			CancelEventArgs e = new CancelEventArgs();
			EventHandler<CancelEventArgs> closing = DocumentClosing;
			if (closing != null)
				closing(this, e);
			if (e.Cancel)
				return false;
			Pane pane = document.ContainerPane;
			if (pane != null && pane.Items.Contains(document))
				pane.Items.Remove(document);
			return true;
		}

		private void AttachDocuments()
		{
			DocumentPane pane = FindDocumentPane(Content as DependencyObject);
			if (pane != null)
				pane.ItemsSource = DocumentsSource;
		}

		private static DocumentPane FindDocumentPane(DependencyObject node)
		{
			if (node == null)
				return null;
			if (node is DocumentPane)
				return (DocumentPane)node;
			if (node is Pane)
				return null;
			foreach (object child in LogicalTreeHelper.GetChildren(node))
			{
				DocumentPane pane = FindDocumentPane(child as DependencyObject);
				if (pane != null)
					return pane;
			}
			return null;
		}

		private static void OnDocumentsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DockingManager)d).AttachDocuments();
		}

		private static void OnActiveDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ManagedContent content = e.NewValue as ManagedContent;
			if (content != null && content.ContainerPane != null)
				content.ContainerPane.SelectedItem = content;
		}
	}
}
