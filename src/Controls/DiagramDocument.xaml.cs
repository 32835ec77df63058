/*
 * Shows one Wherigo object's action as a diagram in a document tab. SetTarget stores the object
 * and action, wraps them in an OwnerAction, and hands that to the designer as its root. The tab
 * title comes from a multi-binding over the target, its parent and the action, so it follows
 * renames. Setting TargetObject moves a weak WigoObjectRemovedEventManager listener from the old
 * object to the new one. When that event arrives, both targets are cleared and the tab closes.
 * Selection changes in the designer are raised as PropertyItemsSelectedEventArgs.
 */
using AvalonDock;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Controls
{
    /// <summary>
    /// Interaction logic for DiagramDocument.xaml
    /// </summary>
    public partial class DiagramDocument : DocumentContent, IWeakEventListener
    {
        /// <summary>
        /// The key is private, so only this class can write TargetObject. OnTargetObjectChanged
        /// keeps the removal listener on whatever object is current.
        /// </summary>
        static readonly DependencyPropertyKey TargetObjectPropertyKey =
            DependencyProperty.RegisterReadOnly("TargetObject",
                                    typeof(WigoObjectBase),
                                    typeof(DiagramDocument),
                                    new PropertyMetadata(null, OnTargetObjectChanged));
        public static readonly DependencyProperty TargetObjectProperty = TargetObjectPropertyKey.DependencyProperty;

        public WigoObjectBase TargetObject
        {
            get { return (WigoObjectBase)this.GetValue(TargetObjectProperty); }
            private set { this.SetValue(TargetObjectPropertyKey, value); }
        }

        static readonly DependencyPropertyKey ActionPropertyKey =
            DependencyProperty.RegisterReadOnly("Action",
                                    typeof(ActionBase),
                                    typeof(DiagramDocument),
                                    new PropertyMetadata(null));
        public static readonly DependencyProperty ActionProperty = ActionPropertyKey.DependencyProperty;

        public ActionBase Action
        {
            get { return (ActionBase)this.GetValue(ActionProperty); }
            private set { this.SetValue(ActionPropertyKey, value); }
        }

        /// <summary>
        /// Holds the OwnerAction built by SetTarget. The designer's root is assigned from it
        /// directly, not bound.
        /// </summary>
        internal static readonly DependencyProperty DisplayRootActionProperty =
            DependencyProperty.Register("DisplayRootAction",
                                    typeof(OwnerAction),
                                    typeof(DiagramDocument),
                                    new PropertyMetadata(null));

        internal OwnerAction DisplayRootAction
        {
            get { return (OwnerAction)this.GetValue(DisplayRootActionProperty); }
            set { this.SetValue(DisplayRootActionProperty, value); }
        }

        public DiagramDocument()
        {
            this.InitializeComponent();
            MultiBinding binding = new MultiBinding();
            // The bare TargetObject value is bound so the converter can check its type, and so the
            // title recomputes when the object itself is replaced.
            binding.Bindings.Add(new Binding
            {
                Source = this,
                Path = new PropertyPath("TargetObject")
            });
            binding.Bindings.Add(new Binding
            {
                Source = this,
                Path = new PropertyPath("TargetObject.Name")
            });
            binding.Bindings.Add(new Binding
            {
                Source = this,
                Path = new PropertyPath("TargetObject.Parent.Name")
            });
            binding.Bindings.Add(new Binding
            {
                Source = this,
                Path = new PropertyPath("Action.Name")
            });
            // The converter reads the four values by position, in the order they are added above.
            binding.Converter = TitleBindingConverter.Instance;
            this.SetBinding(ManagedContent.TitleProperty, binding);

            this.designer.SelectionChanged += new RoutedEventHandler(DesignerSelectionChanged);
        }

        public void SelectActions(IEnumerable<ActionBase> actions)
        {
            this.designer.SelectActions(actions);
        }

        void DesignerSelectionChanged(object sender, RoutedEventArgs e)
        {
            ArrayList items = new ArrayList();
            // Each element of designer.SelectedItems must be an ActionContent, or the foreach cast
            // throws.
            foreach (ActionContent content in this.designer.SelectedItems)
            {
                ActionBase action = content.Action;
                // Actions that delegate their properties contribute their PropertiesTarget, so the
                // property view edits that object instead of the action.
                if (action is IDelegatedProperties)
                {
                    items.Add(((IDelegatedProperties)action).PropertiesTarget);
                }
                else
                {
                    items.Add(action);
                }
            }
            // An empty selection raises nothing.
            if (items.Count > 0)
            {
                this.RaiseEvent(new PropertyItemsSelectedEventArgs(items));
            }
        }

        class TitleBindingConverter : IMultiValueConverter
        {
            public static readonly TitleBindingConverter Instance = new TitleBindingConverter();

            /// <summary>
            /// For a WigoCommand the title is "ParentName.CommandName", for example "Item.Use". For
            /// any other target it is "TargetName.ActionName", for example "Zone1.OnEnter".
            /// </summary>
            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (values[0] is WigoCommand)
                {
                    return string.Format("{0}.{1}", values[2], values[1]);
                }
                else
                {
                    return string.Format("{0}.{1}", values[1], values[3]);
                }
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        private static void OnTargetObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DiagramDocument c = (DiagramDocument)d;
            // Detaching from the old object first means a replaced target can no longer close this
            // tab.
            if (e.OldValue != null)
            {
                WigoObjectRemovedEventManager.RemoveListener((WigoObjectBase)e.OldValue, c);
            }
            if (e.NewValue != null)
            {
                WigoObjectRemovedEventManager.AddListener((WigoObjectBase)e.NewValue, c);
            }
        }

        protected override void OnClosed()
        {
            base.OnClosed();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            return this.ReceiveWeakEvent(managerType, sender, e);
        }

        protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(WigoObjectRemovedEventManager))
            {
                // TargetObject is set to null, which runs OnTargetObjectChanged and removes this
                // listener from the removed object.
                this.Action = null;
                this.TargetObject = null;
                // Close is called only while the document sits in a pane.
                if (this.ContainerPane != null)
                {
                    this.Close();
                }
                // Returning true tells the weak event manager the event was handled. Any other
                // manager type gets false.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Action is assigned after TargetObject, so the title binding briefly sees the new object
        /// with the previous action name.
        /// </summary>
        public void SetTarget(WigoObjectBase targetObject, ActionBase action)
        {
            this.TargetObject = targetObject;
            this.Action = action;
            this.DisplayRootAction = new OwnerAction
            {
                Target = targetObject,
                Action = action
            };
            this.designer.RootAction = this.DisplayRootAction;
        }
    }
}
