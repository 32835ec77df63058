/*
 * Lets the user choose the container object of a WigoObjectLocation and, once one is chosen, edit
 * its coordinate. Value is the two-way bound result, while SelectedObject and LocationValue are
 * internal properties the control's parts bind to. Their change handlers rebuild Value, and
 * OnValueChanged pushes Value back into them. The m_valueChanging flag stops these handlers from
 * feeding each other in a loop. Four collection listeners bound to the main window's cartridge
 * rebuild the target list when its zones, items, characters or player change, and Exclude removes
 * entries from that list.
 */
namespace LorroRex.Urwigo.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using LorroRex.Urwigo.Wherigo;

    public partial class ObjectLocationEditor : UserControl
    {

        /// <summary>
        /// Event data that pairs the collection a listener is bound to with the change reported for
        /// it, so a handler can see both which collection changed and how.
        /// </summary>
        public class DependencyNotifyCollectionChangedEventArgs : EventArgs
        {
            private object m_collection;
            private NotifyCollectionChangedEventArgs m_args;

            public object Collection { get { return m_collection; } }
            public NotifyCollectionChangedEventArgs Args { get { return m_args; } }

            public DependencyNotifyCollectionChangedEventArgs(object collection, NotifyCollectionChangedEventArgs args)
            {
                this.m_collection = collection;
                this.m_args = args;
            }
        }
        /// <summary>
        /// Follows whatever value a binding yields and re-raises that collection's changes as
        /// CollectionChanged. The subscription goes through CollectionChangedEventManager, which
        /// holds the listener weakly, so an observed collection does not keep the listener alive.
        /// </summary>
        public class DependencyNotifyCollectionListener : DependencyObject, IWeakEventListener
        {
            #region Fields

            /// <summary>
            /// Private, so a value can only arrive through BindCollection; every change to it runs
            /// CollectionPropertyChanged.
            /// </summary>
            private static readonly DependencyProperty CollectionProperty =
                DependencyProperty.Register("Collection", typeof(object), typeof(DependencyNotifyCollectionListener),
                    new PropertyMetadata(null, CollectionPropertyChanged));

            #endregion

            #region Events

            public event EventHandler<DependencyNotifyCollectionChangedEventArgs> CollectionChanged;
            #endregion

            #region Constructor

            public DependencyNotifyCollectionListener()
            {
            }
            /// <summary>
            /// Binds at once. A Reset raised while the constructor runs finds no CollectionChanged
            /// handler, because none can be attached until the constructor returns.
            /// </summary>
            public DependencyNotifyCollectionListener(BindingBase binding)
            {
                this.BindCollection(binding);
            }

            #endregion

            #region Properties
            private object Collection
            {
                get { return this.GetValue(DependencyNotifyCollectionListener.CollectionProperty); }
                set { this.SetValue(DependencyNotifyCollectionListener.CollectionProperty, value); }
            }
            #endregion

            #region Methods

            #region Public

            /// <summary>
            /// A new binding replaces the Collection value, and CollectionPropertyChanged then
            /// moves the subscription to the new collection.
            /// </summary>
            public void BindCollection(BindingBase binding)
            {
                BindingOperations.SetBinding(this, DependencyNotifyCollectionListener.CollectionProperty, binding);
            }
            #endregion

            #region Private

            /// <summary>
            /// Moves the weak subscription from the old collection to the new one and then reports
            /// a Reset, because replacing the whole collection invalidates everything handlers knew
            /// about it. A value that does not implement INotifyCollectionChanged is stored but
            /// never subscribed, so only replacing it produces an event.
            /// </summary>
            private static void CollectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                DependencyNotifyCollectionListener collectionListener = (DependencyNotifyCollectionListener)d;

                // remove events from the old collection
                if (e.OldValue is INotifyCollectionChanged)
                {
                    INotifyCollectionChanged notifyCollection = (INotifyCollectionChanged)e.OldValue;
                    CollectionChangedEventManager.RemoveListener(notifyCollection, collectionListener);
                }

                // add events to the new collection
                if (e.NewValue is INotifyCollectionChanged)
                {
                    INotifyCollectionChanged notifyCollection = (INotifyCollectionChanged)e.NewValue;
                    CollectionChangedEventManager.AddListener(notifyCollection, collectionListener);
                }

                // Raised even when the new value is null, so handlers also rebuild when the
                // collection goes away; the event carries the new value.
                collectionListener.OnCollectionChanged(new DependencyNotifyCollectionChangedEventArgs(e.NewValue, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)));
            }
            #endregion

            #region Implementation of IWeakEventListener

            /// <summary>
            /// Returns true only for events from the manager this listener registered with; false
            /// tells the caller the event was not handled. The collection reported is the current
            /// Collection value, not the sender.
            /// </summary>
            bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                if (managerType == typeof(CollectionChangedEventManager))
                {
                    NotifyCollectionChangedEventArgs ce = (NotifyCollectionChangedEventArgs)e;

                    this.OnCollectionChanged(new DependencyNotifyCollectionChangedEventArgs(this.Collection, ce));

                    return true;
                }
                else
                {
                    return false;
                }
            }
            #endregion
            #endregion

            /// <summary>
            /// The delegate is copied to a local first, so a handler removed between the null check
            /// and the call cannot cause a null invocation.
            /// </summary>
            protected virtual void OnCollectionChanged(DependencyNotifyCollectionChangedEventArgs e)
            {
                EventHandler<DependencyNotifyCollectionChangedEventArgs> handler = this.CollectionChanged;

                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        #region Fields

        /// <summary>
        /// Set while one change handler writes to the other properties; handlers that find it set
        /// skip their work. This breaks the cycle in which Value updates SelectedObject and
        /// LocationValue, which in turn update Value.
        /// </summary>
        private bool m_valueChanging = false;
        /// <summary>
        /// Held in fields so the listeners live as long as the editor; the event managers reference
        /// them only weakly.
        /// </summary>
        private DependencyNotifyCollectionListener m_itemsListener = null;
        private DependencyNotifyCollectionListener m_charactersListener = null;
        private DependencyNotifyCollectionListener m_zonesListener = null;
        private DependencyNotifyCollectionListener m_playerListener = null;

        #region Dependency Properties

        /// <summary>
        /// Binds two-way by default, so a selection or coordinate change made here flows back to
        /// the bound source without the binding having to request it.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(WigoObjectLocation), typeof(ObjectLocationEditor),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnValueChanged));

        /// <summary>
        /// Setting this to anything other than an IWigoContainer clears Value.
        /// </summary>
        internal static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register("SelectedObject", typeof(object), typeof(ObjectLocationEditor),
                new PropertyMetadata(null, OnSelectedObjectChanged));

        /// <summary>
        /// Objects left out of the target list; each change rebuilds the list.
        /// </summary>
        public static readonly DependencyProperty ExcludeProperty =
            DependencyProperty.Register("Exclude", typeof(IEnumerable), typeof(ObjectLocationEditor),
                new PropertyMetadata(null, OnExcludeChanged));

        /// <summary>
        /// The coordinate part of Value, edited on its own; null means the location has no
        /// coordinate.
        /// </summary>
        internal static readonly DependencyProperty LocationValueProperty =
            DependencyProperty.Register("LocationValue", typeof(WigoCoordinate?), typeof(ObjectLocationEditor),
                new PropertyMetadata(null, OnLocationValueChanged));
        #endregion
        #endregion
        #region Properties

        public WigoObjectLocation Value
        {
            get { return (WigoObjectLocation)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        internal object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public IEnumerable Exclude
        {
            get { return (IEnumerable)GetValue(ExcludeProperty); }
            set { SetValue(ExcludeProperty, value); }
        }

        internal WigoCoordinate? LocationValue
        {
            get { return (WigoCoordinate?)GetValue(LocationValueProperty); }
            set { SetValue(LocationValueProperty, value); }
        }
        #endregion
        #region Constructor
        public ObjectLocationEditor()
        {
            InitializeComponent();

            // Listen for changes on the cartridge objects collection
            this.m_itemsListener = new DependencyNotifyCollectionListener(
                new Binding()
                {
                    Path = new PropertyPath("Cartridge.Items"),
                    Source = App.MainWindow
                });

            // All four listeners share TargetsChanged, which ignores its arguments and rebuilds
            // the whole list, so a change in any of the collections has the same effect.
            this.m_itemsListener.CollectionChanged += TargetsChanged;

            this.m_charactersListener = new DependencyNotifyCollectionListener(
                new Binding()
                {
                    Path = new PropertyPath("Cartridge.Characters"),
                    Source = App.MainWindow
                });

            this.m_charactersListener.CollectionChanged += TargetsChanged;

            this.m_zonesListener = new DependencyNotifyCollectionListener(
                new Binding()
                {
                    Path = new PropertyPath("Cartridge.Zones"),
                    Source = App.MainWindow
                });

            this.m_zonesListener.CollectionChanged += TargetsChanged;


            // The player is watched through the same listener type; if its value does not
            // implement INotifyCollectionChanged, only replacing it triggers a rebuild.
            this.m_playerListener = new DependencyNotifyCollectionListener(
                new Binding()
                {
                    Path = new PropertyPath("Cartridge.Player"),
                    Source = App.MainWindow
                });

            this.m_playerListener.CollectionChanged += TargetsChanged;

            // The handlers are attached only after each listener's binding is set, so a Reset
            // raised during that setup reaches nobody; this call fills the combo once.
            // GenerateTargets reads App.MainWindow.Cartridge directly, so that must be non-null
            // here.
            this.TargetsChanged(null, null);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Builds the combo items in a fixed order: the "EmptyItem" string, the player, then zones,
        /// items and characters, each group sorted by Name. For zones "B" and "A" and one item "X",
        /// the list is "EmptyItem", player, A, B, X. Entries of exclude are then removed with
        /// ArrayList.Remove, which drops the first equal entry and ignores entries that are not
        /// present.
        /// </summary>
        private IEnumerable GenerateTargets(IEnumerable exclude)
        {
            ArrayList items = new ArrayList();
            // A placeholder entry; it is not an IWigoContainer, so choosing it makes
            // OnSelectedObjectChanged clear Value.
            items.Add("EmptyItem");

            WigoCartridge cartridge = App.MainWindow.Cartridge;

            items.Add(cartridge.Player);

            foreach (WigoZone zone in cartridge.Zones.OrderBy(x => x.Name))
            {
                items.Add(zone);
            }

            foreach (WigoItem item in cartridge.Items.OrderBy(x => x.Name))
            {
                items.Add(item);
            }
            foreach (WigoCharacter ch in cartridge.Characters.OrderBy(x => x.Name))
            {
                items.Add(ch);
            }
            // A null exclude leaves the full list.
            if (exclude != null)
            {
                foreach (object exc in exclude)
                {
                    items.Remove(exc);
                }
            }

            return items;
        }

        /// <summary>
        /// Assigns a newly built list each time rather than editing the current one.
        /// </summary>
        private void TargetsChanged(object sender, DependencyNotifyCollectionChangedEventArgs e)
        {
            this.targetsCombo.ItemsSource = this.GenerateTargets(this.Exclude);
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Rebuilds the list with the new exclusions; nothing was stored from the old value, so
        /// nothing needs undoing.
        /// </summary>
        private static void OnExcludeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ObjectLocationEditor editor = (ObjectLocationEditor)d;
            editor.targetsCombo.ItemsSource = editor.GenerateTargets(editor.Exclude);
        }

        /// <summary>
        /// Skipped while OnValueChanged runs, so that handler's own write to SelectedObject does
        /// not become a second Value. Otherwise a chosen container yields a location with no
        /// coordinate. For example, picking a zone sets Value to WigoObjectLocation(zone, null),
        /// and OnValueChanged then shows the coordinate editor with LocationValue null.
        /// </summary>
        private static void OnSelectedObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ObjectLocationEditor editor = (ObjectLocationEditor)d;
            if (!editor.m_valueChanging)
            {
                IWigoContainer newItem = e.NewValue as IWigoContainer;
                if (newItem == null)
                {
                    editor.Value = null;
                }
                else
                {
                    editor.Value = new WigoObjectLocation(newItem, null);
                }
            }
        }

        /// <summary>
        /// Keeps the current container and swaps in the new coordinate. The flag is raised around
        /// the write so OnValueChanged does not push the same values back into SelectedObject and
        /// LocationValue, and finally clears it even if the write throws. It reads
        /// editor.Value.Container, so Value is expected to be set whenever LocationValue changes.
        /// </summary>
        private static void OnLocationValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ObjectLocationEditor editor = (ObjectLocationEditor)d;
            if (!editor.m_valueChanging)
            {
                editor.m_valueChanging = true;
                try
                {

                    editor.Value = new WigoObjectLocation(editor.Value.Container, (WigoCoordinate?)e.NewValue);
                }
                finally
                {
                    editor.m_valueChanging = false;
                }
            }
        }

        /// <summary>
        /// Pushes an incoming Value out to the parts. Null clears the selection and hides the
        /// coordinate editor; otherwise the container is selected, the editor is shown and its
        /// coordinate is loaded. The flag stays set during these writes so the part handlers do not
        /// rebuild Value. If the flag is already set, the change came from OnLocationValueChanged
        /// and nothing is synced.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ObjectLocationEditor editor = (ObjectLocationEditor)d;
            WigoObjectLocation objectLocation = (WigoObjectLocation)e.NewValue;

            if (!editor.m_valueChanging)
            {
                editor.m_valueChanging = true;
                try
                {
                    if (objectLocation == null)
                    {
                        editor.SelectedObject = null;
                        // Hidden rather than Collapsed, so the coordinate editor keeps its layout
                        // space.
                        editor.location.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        editor.SelectedObject = objectLocation.Container;
                        editor.location.Visibility = Visibility.Visible;
                        editor.LocationValue = objectLocation.Location;

                    }
                }
                finally
                {
                    editor.m_valueChanging = false;
                }
            }
        }
        #endregion
    }
}
