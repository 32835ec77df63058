// Stand-in for AvalonDock 1.2's ManagedContent, DocumentContent and DockableContent (written from Urwigo's callers).
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace AvalonDock
{
	/// <summary>
	/// Content hosted by a <see cref="Pane"/>: a document or a dockable tool window with a title.
	/// </summary>
	public abstract class ManagedContent : ContentControl
	{
		/// <summary>Identifies the <see cref="Title"/> dependency property.</summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
			typeof(string), typeof(ManagedContent),
			new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the title shown on the tab of this content.
		/// </summary>
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Gets the pane that currently hosts this content, or null when it is not hosted.
		/// </summary>
		public Pane ContainerPane { get; internal set; }

		/// <summary>
		/// Gets the docking manager of the hosting pane, or null.
		/// </summary>
		internal DockingManager Manager
		{
			get { return ContainerPane == null ? null : ContainerPane.Manager; }
		}
	}

	/// <summary>
	/// A document shown as a tab of the <see cref="DocumentPane"/>.
	/// </summary>
	public class DocumentContent : ManagedContent
	{
		/// <summary>
		/// Closes the document. With a documents source on the manager this only asks the application through
		/// <see cref="DockingManager.RequestDocumentClose"/>, whose handler removes the document from the source.
		/// </summary>
		/// <returns>True if the document was closed, false if closing was cancelled or nobody handled the request.</returns>
		/// <exception cref="InvalidOperationException">The document is not hosted by a docking manager.</exception>
		public bool Close()
		{
			DockingManager manager = Manager;
			if (manager == null)
				throw new InvalidOperationException("The document is not hosted by a DockingManager.");

			CancelEventArgs e = new CancelEventArgs();
			OnClosing(e);
			if (e.Cancel || !manager.CloseDocument(this))
				return false;

			OnClosed();
			return true;
		}

		/// <summary>
		/// Called before the document closes; setting Cancel keeps it open.
		/// </summary>
		protected virtual void OnClosing(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Called after the document has been closed.
		/// </summary>
		protected virtual void OnClosed()
		{
		}
	}

	/// <summary>
	/// A tool window shown as a tab of a <see cref="DockablePane"/>.
	/// </summary>
	public class DockableContent : ManagedContent
	{
	}
}
