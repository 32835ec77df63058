/*
 * A templated control that wraps a ListBox and turns the New, Delete and Edit commands into
 * bubbling routed events for the host to handle. The command bindings are installed in the
 * constructor. OnListChanged moves the double-click and selection handlers from the old list to
 * the new one. A double-click on an item runs the edit command. Selection changes and keyboard
 * focus both announce the selected items as PropertyItemsSelectedEventArgs. The host marks an
 * event Handled to confirm it acted. On delete and edit, the first unhandled item stops the loop;
 * for a new item, the host also returns the created object in Item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Controls
{
    /// <summary>
    /// Carries the list item that a NewItem, DeleteItem or EditItem event concerns. For NewItem it
    /// starts as null, and a handler is expected to fill it with the created item.
    /// </summary>
    public class ListContainerItemEventArgs : RoutedEventArgs
    {
        object m_item;

        public object Item
        {
            get { return this.m_item; }
            set { this.m_item = value; }
        }

        public ListContainerItemEventArgs(RoutedEvent routedEvent, object item)
            : base(routedEvent)
        {
            this.m_item = item;
        }
    }

    /// <summary>
    /// The ContentProperty attribute lets XAML place a ListBox directly inside the element and have
    /// it assigned to List.
    /// </summary>
    [System.Windows.Markup.ContentProperty("List")]
    public class ListContainer : Control
    {
        /// <summary>
        /// Defaults to false, so the New command stays disabled until the host opts in.
        /// </summary>
        public static readonly DependencyProperty CanCreateNewProperty =
            DependencyProperty.Register("CanCreateNew",
            typeof(bool), typeof(ListContainer),
            new PropertyMetadata(false));

        public static readonly DependencyProperty ListProperty =
            DependencyProperty.Register("List",
            typeof(ListBox), typeof(ListContainer),
            new PropertyMetadata(null, OnListChanged));

        public static readonly RoutedEvent NewItemEvent =
            EventManager.RegisterRoutedEvent("NewItem", RoutingStrategy.Bubble, typeof(ListContainerItemEventHandler), typeof(ListContainer));
        public static readonly RoutedEvent DeleteItemEvent =
            EventManager.RegisterRoutedEvent("DeleteItem", RoutingStrategy.Bubble, typeof(ListContainerItemEventHandler), typeof(ListContainer));
        public static readonly RoutedEvent EditItemEvent =
            EventManager.RegisterRoutedEvent("EditItem", RoutingStrategy.Bubble, typeof(ListContainerItemEventHandler), typeof(ListContainer));

        public bool CanCreateNew
        {
            get { return (bool)this.GetValue(CanCreateNewProperty); }
            set { this.SetValue(CanCreateNewProperty, value); }
        }

        public ListBox List
        {
            get { return (ListBox)this.GetValue(ListProperty); }
            set { this.SetValue(ListProperty, value); }
        }

        public event ListContainerItemEventHandler NewItem
        {
            add { this.AddHandler(NewItemEvent, value); }
            remove { this.RemoveHandler(NewItemEvent, value); }
        }

        public event ListContainerItemEventHandler DeleteItem
        {
            add { this.AddHandler(DeleteItemEvent, value); }
            remove { this.RemoveHandler(DeleteItemEvent, value); }
        }

        public event ListContainerItemEventHandler EditItem
        {
            add { this.AddHandler(EditItemEvent, value); }
            remove { this.RemoveHandler(EditItemEvent, value); }
        }

        static ListContainer()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ListContainer), new FrameworkPropertyMetadata(typeof(ListContainer)));
        }

        public ListContainer()
        {
            // Edit and Delete share one CanExecute rule, which requires a non-empty selection. New
            // depends only on CanCreateNew.
            this.CommandBindings.Add(new CommandBinding(AppCommands.EditItem, ExecuteEditItem, CanExecuteEditDelete));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, ExecuteDelete, CanExecuteEditDelete));
            this.CommandBindings.Add(new CommandBinding(AppCommands.NewItem, ExecuteNewItem, CanExecuteNewItem));
        }

        private static void OnListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListContainer c = (ListContainer)d;
            if (e.OldValue != null)
            {
                ListBox listBox = (ListBox)e.OldValue;
                // A fresh delegate can remove the earlier handler because delegates compare equal
                // by target and method.
                listBox.RemoveHandler(Control.MouseDoubleClickEvent,
                    new MouseButtonEventHandler(c.OnMouseDoubleClick));
                listBox.RemoveHandler(Selector.SelectionChangedEvent,
                    new SelectionChangedEventHandler(c.OnSelectionChanged));
            }
            if (e.NewValue != null)
            {
                ListBox listBox = (ListBox)e.NewValue;
                listBox.AddHandler(Control.MouseDoubleClickEvent,
                    new MouseButtonEventHandler(c.OnMouseDoubleClick));
                listBox.AddHandler(Selector.SelectionChangedEvent,
                    new SelectionChangedEventHandler(c.OnSelectionChanged));
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // PART_ToolBar is optional. If a template has no toolbar with that name, the overflow
            // setup is simply skipped.
            ToolBar toolBar = this.Template.FindName("PART_ToolBar", this) as ToolBar;
            if (toolBar != null)
            {
                LorroRex.Wpf.Controls.ToolBarHelpers.RegisterHideToolBarOverflow(toolBar);
            }
        }

        private void CanExecuteEditDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is disabled when no ListBox is set as well as when nothing is selected.
            e.CanExecute = this.List != null && this.List.SelectedItems.Count > 0;
        }

        private void CanExecuteNewItem(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.CanCreateNew;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)e.Source;
            this.RaiseSelectionChanged();
        }

        /// <summary>
        /// Gaining keyboard focus re-announces the current selection, so the property view follows
        /// whichever list the user returns to.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            this.RaiseSelectionChanged();
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject originalSource = e.OriginalSource as DependencyObject;
            if (originalSource != null)
            {
                // The search walks up from the clicked element to the nearest ListBoxItem.
                // Double-clicks on empty space or on a scrollbar find none and do nothing.
                ListBoxItem itemContainer = originalSource.TryFindVisualParent<ListBoxItem>();
                if (itemContainer != null)
                {
                    // The item is passed as the command parameter, but ExecuteEditItem ignores it
                    // and edits every item in SelectedItems instead.
                    AppCommands.EditItem.Execute(itemContainer.Content, this);
                }
            }
        }

        private void RaiseSelectionChanged()
        {
            // The selection is copied into an array, and nothing is raised when it is empty.
            object[] items = this.List.SelectedItems.OfType<object>().ToArray();
            if (items.Length > 0)
            {
                this.RaiseEvent(new PropertyItemsSelectedEventArgs(items));
            }
        }

        private void ExecuteDelete(object sender, RoutedEventArgs e)
        {
            // The selection is copied first because handlers delete items, which can change
            // SelectedItems while the loop is running.
            object[] items = this.List.SelectedItems.OfType<object>().ToArray();

            // Every DeleteItem event is raised inside one UndoManager.BeginGroup scope, which is
            // disposed after the loop.
            using (UndoManager.BeginGroup("Delete list items"))
            {
                foreach (var item in items)
                {
                    ListContainerItemEventArgs args = new ListContainerItemEventArgs(ListContainer.DeleteItemEvent, item);
                    this.RaiseEvent(args);
                    // The loop stops at the first item no handler claimed. Items before it stay
                    // deleted, and later items are not attempted.
                    if (!args.Handled)
                        break;
                }
            }
            e.Handled = true;
        }

        private void ExecuteNewItem(object sender, RoutedEventArgs e)
        {
            ListContainerItemEventArgs args = new ListContainerItemEventArgs(ListContainer.NewItemEvent, null);
            this.RaiseEvent(args);
            // The created item is selected and scrolled into view only if a handler marked the
            // event handled and set Item.
            if (args.Handled && args.Item != null)
            {
                this.List.SelectedItem = args.Item;
                this.List.ScrollIntoView(args.Item);
            }
            e.Handled = true;
        }

        private void ExecuteEditItem(object sender, RoutedEventArgs e)
        {
            // This iterates SelectedItems live, with no copy. It stops at the first item whose
            // EditItem event was left unhandled.
            foreach (var item in this.List.SelectedItems)
            {
                ListContainerItemEventArgs args = new ListContainerItemEventArgs(ListContainer.EditItemEvent, item);
                this.RaiseEvent(args);
                if (!args.Handled)
                    break;
            }
            e.Handled = true;
        }
    }
}
