using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LorroRex.Wpf.Controls
{
	/// <summary>
	/// A list view with multiple selection that shows its data context (a sequence) when neither
	/// <see cref="ItemsControl.ItemsSource"/> nor items are given. Without a view of its own it shows a details view
	/// with one column for each property of simple type (text, number, flag, enumeration) of the items.
	/// </summary>
	public class ExplorerListView : ListView
	{
		private GridView m_autoView;
		private Type m_autoType;

		/// <summary>
		/// Creates the list view.
		/// </summary>
		public ExplorerListView()
		{
			SelectionMode = SelectionMode.Extended;
		}

		/// <inheritdoc/>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			if (ReadLocalValue(ItemsSourceProperty) == DependencyProperty.UnsetValue && Items.Count == 0)
				SetBinding(ItemsSourceProperty, new Binding());
		}

		/// <inheritdoc/>
		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);
			if (View != null && View != m_autoView)
				return;

			object first = null;
			if (newValue != null)
				foreach (object item in newValue)
				{
					first = item;
					break;
				}
			if (first == null)
				return;
			if (View != null && m_autoType == first.GetType())
				return;

			GridView view = new GridView();
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(first, new Attribute[] { BrowsableAttribute.Yes }))
			{
				Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
				if (type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(DateTime))
					view.Columns.Add(new GridViewColumn { Header = property.DisplayName, DisplayMemberBinding = new Binding(property.Name) });
			}
			m_autoView = view.Columns.Count > 0 ? view : null;
			m_autoType = first.GetType();
			View = m_autoView;
		}
	}
}
