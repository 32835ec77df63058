/*
 * Defines the application's shared routed UI commands, with display text taken from localized
 * resources. Views bind these static instances to handlers through command bindings, and menus,
 * buttons or key presses raise them.
 */
using System.Windows.Input;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;
using System.Windows;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Wpf;
using System.Xml.Serialization;
using System.ServiceModel;

namespace LorroRex.Urwigo
{
	public static class AppCommands
	{
		/// <summary>
		/// Each command gets a name and owner type; its gesture collection sets a default key:
		/// Return for EditItem, Insert for NewItem, F5 for Run.
		/// </summary>
		public static readonly RoutedUICommand EditItem = new RoutedUICommand( Localization.Controls.AppCommand_EditItem, "EditItem", typeof( AppCommands ), new InputGestureCollection( new[] { new KeyGesture( Key.Return ) } ) );
		public static readonly RoutedUICommand NewItem = new RoutedUICommand( Localization.Controls.AppCommand_NewItem, "NewItem", typeof( AppCommands ), new InputGestureCollection( new[] { new KeyGesture( Key.Insert ) } ) );
		public static readonly RoutedUICommand Run = new RoutedUICommand( Localization.Controls.AppCommand_Run, "Run", typeof( AppCommands ), new InputGestureCollection( new[] { new KeyGesture( Key.F5 ) } ) );
		/// <summary>
		/// This and the following commands register no input gestures, so they have no default key
		/// and are raised only by command sources bound to them.
		/// </summary>
		public static readonly RoutedUICommand ImportBuilderCartridge = new RoutedUICommand( Localization.Controls.AppCommand_ImportBuilderCartridge, "ImportBuilderCartridge", typeof( AppCommands ) );
		public static readonly RoutedUICommand Compile = new RoutedUICommand( Localization.Controls.AppCommand_Compile, "Compile", typeof( AppCommands ) );
		public static readonly RoutedUICommand Build = new RoutedUICommand( Localization.Controls.AppCommand_Build, "Build", typeof( AppCommands ) );
		public static readonly RoutedUICommand DiagramAddBranch = new RoutedUICommand( Localization.Controls.AppCommand_DiagramAddBranch, "DiagramAddBranch", typeof( AppCommands ) );
	}
}
