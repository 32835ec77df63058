/*
 * A dockable panel exposing a bindable SelectedItems property, null by default, for its markup to
 * use. It has no other logic.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AvalonDock;
using LorroRex.Wpf.Controls;
using LorroRex.Urwigo.Controls;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for PropertiesDock.xaml
	/// </summary>
    public partial class PropertiesDock : DockableContent
    {
        #region SelectedItems

        /// <summary>
        /// Registered as a dependency property so it can take bindings and styles. Any IEnumerable
        /// is accepted, and changes run no callback.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(System.Collections.IEnumerable), typeof(PropertiesDock),
                new PropertyMetadata(null));

        public System.Collections.IEnumerable SelectedItems
        {
            get { return (System.Collections.IEnumerable)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        #endregion

        public PropertiesDock()
		{
			this.InitializeComponent();
		}
    }
}
