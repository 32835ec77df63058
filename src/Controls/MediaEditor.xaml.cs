/*
 * Edits a two-way bound WigoMedia reference through two command bindings. EditItem opens the
 * current media in the main window and is enabled only while Value is not null. NewItem creates a
 * media, adds it to the main window's cartridge, assigns it as Value and opens it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Controls
{
	public partial class MediaEditor : UserControl
	{
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(WigoMedia), typeof(MediaEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public WigoMedia Value
		{
			get { return (WigoMedia)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		public MediaEditor()
		{
			InitializeComponent();
			CommandBindings.Add(new CommandBinding(AppCommands.EditItem, ExecuteEditItem, CanExecuteEditItem));
			CommandBindings.Add(new CommandBinding(AppCommands.NewItem, ExecuteNewItem));
		}

		private void ExecuteEditItem(object sender, RoutedEventArgs e)
		{
			App.MainWindow.OpenObject(Value);
			// Marking the event handled stops the routed command from travelling further up the
			// element tree.
			e.Handled = true;
		}

		private void CanExecuteEditItem(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = Value != null;
			e.Handled = true;
		}

		private void ExecuteNewItem(object sender, RoutedEventArgs e)
		{
			WigoCartridge cartridge = App.MainWindow.Cartridge;
			WigoMedia media = new WigoMedia();
			// The media joins the cartridge's Media collection before it becomes Value, so the
			// bound source receives a media already in the cartridge.
			cartridge.Media.Add(media);
			Value = media;
			App.MainWindow.OpenObject(media);
			e.Handled = true;
		}
	}
}
