// Stand-in for AvalonDock 1.2's Pane, DocumentPane and DockablePane (written from Urwigo's callers): each pane shows
// its contents as tabs; document tabs carry a close button.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace AvalonDock
{
	/// <summary>
	/// A selector that hosts <see cref="ManagedContent"/> items as tabs, the selected one shown below the tab strip.
	/// </summary>
	public abstract class Pane : TabControl
	{
		private List<ManagedContent> m_hosted = new List<ManagedContent>();

		/// <summary>
		/// Gets the docking manager that contains this pane, or null.
		/// </summary>
		internal DockingManager Manager
		{
			get
			{
				DependencyObject node = this;
				while (node != null && !(node is DockingManager))
				{
					node = LogicalTreeHelper.GetParent(node) ?? (node is Visual ? VisualTreeHelper.GetParent(node) : null);
				}
				return (DockingManager)node;
			}
		}

		/// <summary>
		/// Keeps <see cref="ManagedContent.ContainerPane"/> of the hosted contents up to date.
		/// </summary>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			foreach (ManagedContent content in m_hosted)
			{
				if (content.ContainerPane == this && !Items.Contains(content))
					content.ContainerPane = null;
			}
			m_hosted = Items.OfType<ManagedContent>().ToList();
			foreach (ManagedContent content in m_hosted)
			{
				content.ContainerPane = this;
			}
		}

		/// <summary>
		/// Gives the tab of a content its header.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			ManagedContent content = item as ManagedContent;
			TabItem tab = element as TabItem;
			if (content != null && tab != null && tab != item)
				tab.Header = CreateHeader(content);
		}

		/// <summary>
		/// Creates the tab header of a content: its title.
		/// </summary>
		protected virtual object CreateHeader(ManagedContent content)
		{
			TextBlock title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
			title.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = content });
			return title;
		}
	}

	/// <summary>
	/// The pane of the documents; its items come from <see cref="DockingManager.DocumentsSource"/>.
	/// </summary>
	public class DocumentPane : Pane
	{
		/// <summary>
		/// Adds a close button to the title; the button closes the document through <see cref="DocumentContent.Close"/>.
		/// </summary>
		protected override object CreateHeader(ManagedContent content)
		{
			StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
			header.Children.Add((UIElement)base.CreateHeader(content));
			DocumentContent document = content as DocumentContent;
			if (document != null)
			{
				Button close = new Button
				{
					Content = "\u00D7",
					Padding = new Thickness(3, 0, 3, 0),
					Margin = new Thickness(6, 0, 0, 0),
					Focusable = false,
					ToolTip = "Close"
				};
				close.Click += delegate
				{
					if (document.ContainerPane != null)
						document.Close();
				};
				header.Children.Add(close);
			}
			return header;
		}

		/// <summary>
		/// Makes the selected document the manager's active document (none once the active one has left the pane).
		/// </summary>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			DockingManager manager = Manager;
			ManagedContent selected = SelectedItem as ManagedContent;
			if (manager != null && (selected != null || !Items.Contains(manager.ActiveDocument)))
				manager.ActiveDocument = selected;
		}
	}

	/// <summary>
	/// A pane of tool windows (<see cref="DockableContent"/>), with its tabs at the bottom.
	/// </summary>
	public class DockablePane : Pane
	{
		/// <summary>
		/// Creates an empty dockable pane.
		/// </summary>
		public DockablePane()
		{
			TabStripPlacement = Dock.Bottom;
		}
	}
}
