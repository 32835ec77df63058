using System.Windows.Controls;
using System.Windows.Data;

namespace LorroRex.Wpf.Controls
{
	/// <summary>
	/// A list view with multiple selection that shows its data context (a sequence) when neither
	/// <see cref="ItemsControl.ItemsSource"/> nor items are given.
	/// </summary>
	public class ExplorerListView : ListView
	{
		/// <summary>
		/// Creates the list view.
		/// </summary>
		public ExplorerListView()
		{
			SelectionMode = SelectionMode.Extended;
		}

		/// <inheritdoc/>
		protected override void OnInitialized(System.EventArgs e)
		{
			base.OnInitialized(e);
			if (ReadLocalValue(ItemsSourceProperty) == System.Windows.DependencyProperty.UnsetValue && Items.Count == 0)
				SetBinding(ItemsSourceProperty, new Binding());
		}
	}
}
