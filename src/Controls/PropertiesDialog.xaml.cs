/*
 * Shows the properties of SelectedItem in a window whose OK and Cancel handlers set DialogResult.
 * While the item is a WigoObjectBase, the window listens weakly for that object's removal. When
 * the object is removed, the window clears SelectedItem and closes itself.
 */
namespace LorroRex.Urwigo.Controls
{
    using System;
    using System.Windows;
    using LorroRex.Urwigo.Wherigo;

    public partial class PropertiesDialog : Window, IWeakEventListener
    {
        #region Fields

        #region Dependency Properties

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(PropertiesDialog), new PropertyMetadata(null, OnSelectedItemChanged));
        #endregion
        #endregion
        #region Properties

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        #endregion
        #region Constructor
        public PropertiesDialog()
        {
            InitializeComponent();
        }

        #endregion
        #region Event Handler

        /// <summary>
        /// App.UpdateFocusedElement runs before DialogResult is set, because setting DialogResult
        /// on a modal dialog closes it.
        /// </summary>
        private void OnOK(object sender, RoutedEventArgs e)
        {
            App.UpdateFocusedElement();
            this.DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Moves the removal subscription from the old item to the new one; values that are not
        /// WigoObjectBase are neither subscribed nor unsubscribed.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertiesDialog window = (PropertiesDialog)d;
            if (e.OldValue is WigoObjectBase)
            {
                WigoObjectRemovedEventManager.RemoveListener((WigoObjectBase)e.OldValue, window);
            }
            if (e.NewValue is WigoObjectBase)
            {
                WigoObjectRemovedEventManager.AddListener((WigoObjectBase)e.NewValue, window);
            }
        }

        /// <summary>
        /// Forwards to a protected virtual method so derived classes can handle other managers.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            return this.ReceiveWeakEvent(managerType, sender, e);
        }

        protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(WigoObjectRemovedEventManager))
            {
                // Clearing SelectedItem first runs OnSelectedItemChanged, which unsubscribes from
                // the removed object before the window closes.
                this.SelectedItem = null;
                this.Close();
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
