/*
 * Shows validation entries in a dockable panel. Double-clicking an item opens every selected entry
 * in the main window: an entry tied to an action opens its diagram with that action passed in, and
 * any other entry opens its object at the property that failed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AvalonDock;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for ErrorsDock.xaml
	/// </summary>
	public partial class ErrorsDock : DockableContent
	{
		public ErrorsDock()
		{
			InitializeComponent();
			list.AddHandler(Control.MouseDoubleClickEvent, (MouseButtonEventHandler) OnMouseDoubleClick);
		}

		private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (e.OriginalSource is DependencyObject)
			{
				// Only double-clicks that land inside a list item count, so clicks on empty list
				// space do nothing.
				var item = ((DependencyObject) e.OriginalSource).TryFindVisualParent<ListBoxItem>();
				if (item != null)
				{
					// Every selected entry is opened, not just the one under the mouse.
					foreach (WigoValidationEntry entry in list.SelectedItems)
					{
						var actionEntry = entry as WigoActionValidationEntry;
						if (actionEntry != null)
						{
							App.MainWindow.OpenDiagram(actionEntry.Object, (EventAction) actionEntry.RootAction, new ActionBase[] { actionEntry.Action });
						}
						else
						{
							App.MainWindow.OpenObject(entry.Object, entry.Error.Property);
						}
					}
				}
			}
		}
	}
}
