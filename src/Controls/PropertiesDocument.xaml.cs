/*
 * A docked document that shows SelectedItem's properties and shuts itself when that item is
 * removed. Each change of SelectedItem moves a weak removal subscription from the old
 * WigoObjectBase to the new one, and ReceiveWeakEvent reacts to removals by clearing the item and
 * closing the document.
 */
namespace LorroRex.Urwigo.Controls
{
    using System;
    using System.Windows;
    using LorroRex.Urwigo.Wherigo;

    public partial class PropertiesDocument : global::AvalonDock.DocumentContent, IWeakEventListener
    {
        #region Fields

        #region Dependency Properties

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(PropertiesDocument), new PropertyMetadata(null, OnSelectedItemChanged));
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
        public PropertiesDocument()
        {
            InitializeComponent();
        }
        #endregion
        #region Event Handler

        /// <summary>
        /// Values that are not WigoObjectBase are neither subscribed nor unsubscribed.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertiesDocument document = (PropertiesDocument)d;
            if (e.OldValue is WigoObjectBase)
            {
                WigoObjectRemovedEventManager.RemoveListener((WigoObjectBase)e.OldValue, document);
            }
            if (e.NewValue is WigoObjectBase)
            {
                WigoObjectRemovedEventManager.AddListener((WigoObjectBase)e.NewValue, document);
            }
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            return this.ReceiveWeakEvent(managerType, sender, e);
        }

        protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(WigoObjectRemovedEventManager))
            {
                // Clearing SelectedItem unsubscribes from the removed object through
                // OnSelectedItemChanged.
                this.SelectedItem = null;
                // Closes only while ContainerPane is set, that is, while the document is hosted in
                // a pane; otherwise only SelectedItem is cleared, and the event still counts as
                // handled.
                if (this.ContainerPane != null)
                {
                    this.Close();
                }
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
