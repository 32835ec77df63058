/*
 * Handles the new, edit and delete events raised by list containers inside this control for the
 * commands of the object in DataContext. New and edited commands are changed in a modal properties
 * dialog wrapped in an undo group.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Wpf;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Controls
{
	public partial class CommandsControl : UserControl
	{
		private IWigoCommandable Commandable
		{
			get { return (IWigoCommandable)DataContext; }
		}

		public CommandsControl()
		{
			InitializeComponent();
			AddHandler( ListContainer.EditItemEvent, new ListContainerItemEventHandler( OnEditItem ) );
			AddHandler( ListContainer.NewItemEvent, new ListContainerItemEventHandler( OnNewItem ) );
			AddHandler( ListContainer.DeleteItemEvent, new ListContainerItemEventHandler( OnDeleteItem ) );
		}

		private void OnNewItem( object sender, ListContainerItemEventArgs e )
		{
			// Without a DataContext the event is left unhandled.
			if( Commandable == null )
				return;

			IWigoCommandable commandable = Commandable;

			WigoCommand cmd;
			// Default values are set inside a dummy group, separate from the group below that
			// records the dialog's edits and the add.
			using( UndoManager.BeginDummyGroup() )
			{
				cmd = new WigoCommand();
				cmd.Name = Localization.Controls.Command_Name;
				cmd.Targets = WigoCommandTargets.None;
				cmd.EmptyTargetListText = Localization.Controls.Command_NothingAvailable;
				cmd.Enabled = true;
			}

			PropertiesDialog dlg = new PropertiesDialog();
			dlg.Owner = App.MainWindow;
			dlg.SelectedItem = cmd;
			bool? res;
			using( UndoManager.BeginGroup() )
			{
				res = dlg.ShowDialog();

				if( res == true )
				{
					commandable.Commands.Add( cmd );
				}
			}

			// When the dialog is not confirmed, the group is undone so the edits made in the
			// dialog are reverted; the new command was never added.
			if( res != true )
				UndoManager.Undo();

			e.Handled = true;
		}

		private void OnEditItem( object sender, ListContainerItemEventArgs e )
		{
			WigoCommand cmd = (WigoCommand)e.Item;

			PropertiesDialog dlg = new PropertiesDialog();
			dlg.Owner = App.MainWindow;
			dlg.SelectedItem = cmd;

			bool? res;
			using( UndoManager.BeginGroup() )
				res = dlg.ShowDialog();

			if( res != true )
				UndoManager.Undo();

			e.Handled = true;
		}

		private void OnDeleteItem( object sender, ListContainerItemEventArgs e )
		{
			WigoCommand cmd = (WigoCommand)e.Item;
			// Deletion goes through the command itself, and no dialog or undo group is opened
			// here.
			cmd.Remove();
			e.Handled = true;
		}
	}
}
