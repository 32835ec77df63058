/*
 * Decides whether a check box inside a tree is checked. It finds the enclosing TreeView with
 * FindVisualParent, reads the WigoCommand from the tree's DataContext, and tests whether that
 * command's WorksWith holds the check box's own item.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls.Primitives;
using LorroRex.Wpf;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(object), typeof(bool))]
	public class CommandTargetCheckedConverter : IValueConverter
	{
		public static readonly CommandTargetCheckedConverter Instance = new CommandTargetCheckedConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// The binding must pass the CheckBox itself as the value, not its IsChecked state; any
			// other value makes this cast throw.
			CheckBox checkBox = (CheckBox)value;

			TreeView treeView = checkBox.FindVisualParent<TreeView>();

			WigoCommand command = (WigoCommand)treeView.DataContext;
			WigoObjectBase item = (WigoObjectBase)checkBox.DataContext;

			return command.WorksWith.Contains(item);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
