/*
 * Lets a target checkbox edit its command's WorksWith list; any click switches the command to
 * list-based targeting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for CommandTargetsEdit.xaml
	/// </summary>
	public partial class CommandTargetsEdit : UserControl
	{
		public CommandTargetsEdit()
		{
			InitializeComponent();
		}

		private void OnTargetClick( object sender, RoutedEventArgs e )
		{
			CheckBox chk = (CheckBox)sender;

			WigoCommand cmd = (WigoCommand)DataContext;
			WigoObjectBase target = (WigoObjectBase)chk.DataContext;

			cmd.Targets = WigoCommandTargets.List;
			// Only an explicit unchecked state removes the target; checked or indeterminate adds
			// it, and the Contains check keeps a target from being listed twice.
			if( chk.IsChecked == false )
			{
				cmd.WorksWith.Remove( target );
			}
			else
			{
				if( !cmd.WorksWith.Contains( target ) )
					cmd.WorksWith.Add( target );
			}
		}
	}
}
