/*
 * Routed event arguments for MainWindow.PropertyItemsSelectedEvent, carrying a replaceable list of
 * the selected items.
 */
using System.Collections;
using System.Windows;

namespace LorroRex.Urwigo {
	public class PropertyItemsSelectedEventArgs : RoutedEventArgs {
		public IList Items {
			get { return m_items; }
			set { m_items = value; }
		}

        public PropertyItemsSelectedEventArgs(IList items) : base(MainWindow.PropertyItemsSelectedEvent) {
			m_items = items;
		}

		private IList m_items;
	}
}
