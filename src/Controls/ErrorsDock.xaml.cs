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
				var item = ((DependencyObject) e.OriginalSource).TryFindVisualParent<ListBoxItem>();
				if (item != null)
				{
					foreach (WigoValidationEntry v in list.SelectedItems)
					{
						var a = v as WigoActionValidationEntry;
						if (a != null)
						{
							App.MainWindow.OpenDiagram(a.Object, (EventAction) a.RootAction, new ActionBase[] { a.Action });
						}
						else
						{
							App.MainWindow.OpenObject(v.Object, v.Error.Property);
						}
					}
				}
			}
		}
	}
}
