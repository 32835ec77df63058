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
		private IWigoCommandable Obj
		{
			get { return (IWigoCommandable)DataContext; }
		}

		public CommandsControl()
		{
			InitializeComponent();
			AddHandler( ListContainer.EditItemEvent, new ListControlItemEventHandler( OnEditItem ) );
			AddHandler( ListContainer.NewItemEvent, new ListControlItemEventHandler( OnNewItem ) );
			AddHandler( ListContainer.DeleteItemEvent, new ListControlItemEventHandler( OnDeleteItem ) );
		}

		private void OnNewItem( object sender, ListContainerItemEventArgs e )
		{
			if( Obj == null )
				return;

			IWigoCommandable obj = Obj;

			WigoCommand cmd;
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
					obj.Commands.Add( cmd );
				}
			}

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
			WigoCommand obj = (WigoCommand)e.Item;
			obj.Remove();
			e.Handled = true;
		}
	}
}
