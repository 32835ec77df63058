/*
 * A dockable tree of cartridge objects with three gestures. Double-clicking a category node opens
 * its list. Selecting a node raises a property-selection event carrying that node's header.
 * Dragging a node starts a drag-and-drop of expression actions. The selection handler records the
 * last selected TreeViewItem container, because tree.SelectedItem can be a data item rather than
 * its container. The drag code uses that record to find the object that owns a dragged property: a
 * property gives a property-reference action on its owner, a variable gives an object-reference
 * action, and any other object gives an object action.
 */
using System.Windows;
using System.Windows.Input;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Controls;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for ObjectsDock.xaml
	/// </summary>
    public partial class ObjectsDock : AvalonDock.DockableContent
    {
        private ItemDragHelper m_dragHelper;
        /// <summary>
        /// Holds the last container that raised Selected. It is never cleared on deselection, so
        /// SelectedTreeViewItem guards it with tree.SelectedItem.
        /// </summary>
        private System.Windows.Controls.TreeViewItem m_possiblySelectedItem;

        #region Properties

        private System.Windows.Controls.TreeViewItem SelectedTreeViewItem
        {
            get
            {
                // Returns null when nothing is selected, even if an older container is still
                // recorded.
                if (tree.SelectedItem == null)
                    return null;

                return m_possiblySelectedItem;
            }
        }

        #endregion

        public ObjectsDock()
        {
            InitializeComponent();

            tree.AddHandler(System.Windows.Controls.Control.MouseDoubleClickEvent, new MouseButtonEventHandler(OnMouseDoubleClick));
            tree.AddHandler(System.Windows.Controls.TreeViewItem.SelectedEvent, new RoutedEventHandler(OnItemSelected));

            m_dragHelper = new ItemDragHelper();
            m_dragHelper.CaptureThreshold = m_dragHelper.DragThreshold;
            m_dragHelper.AttachLeftPreview(tree);
            m_dragHelper.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(dragHelper_DragStarted);
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject source = e.OriginalSource as DependencyObject;
            if (source != null)
            {
                // Walks up from the clicked element to the nearest TreeViewItem. Only nodes whose
                // Tag is a ListType open a list, so double-clicking an object node does nothing
                // here.
                System.Windows.Controls.TreeViewItem container = Wpf.Extensions.TryFindVisualParent<System.Windows.Controls.TreeViewItem>(source);
                if (container != null && container.Tag is ListType)
                    App.MainWindow.OpenList((ListType)container.Tag);
            }
        }

        #region Item dragging

        private class ItemDragHelper : Wpf.DragHelper
        {
            public override void OnMouseXButtonDown(object sender, MouseButtonEventArgs e)
            {
                // Press handling runs only when the routed source is a TreeViewItem itself.
                // Presses routed from other elements in the tree start no drag.
                if (e.Source is System.Windows.Controls.TreeViewItem)
                    base.OnMouseXButtonDown(sender, e);
            }
        }

        private void OnItemSelected(object sender, RoutedEventArgs e)
        {
            // Selected is raised by the TreeViewItem, so OriginalSource is the selected container.
            // It is recorded before the event is raised so that a later drag can find it.
            System.Windows.Controls.TreeViewItem selectedItem =
                (System.Windows.Controls.TreeViewItem)e.OriginalSource;

            m_possiblySelectedItem = selectedItem;

            // Raised from this dock as a one-element array holding the node's header, which is the
            // object or property shown.
            RaiseEvent(new PropertyItemsSelectedEventArgs(
                new object[] { selectedItem.Header }));
        }

        /// <summary>
        /// Starts from the parent, so a TreeViewItem argument returns its enclosing item, not
        /// itself. Recursion stops with null at the visual root or when given null.
        /// </summary>
        private static System.Windows.Controls.TreeViewItem GetParentTreeViewItem(DependencyObject item)
        {
            if (item != null)
            {
                DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(item);
                System.Windows.Controls.TreeViewItem parentTreeItem = parent as System.Windows.Controls.TreeViewItem;
                return parentTreeItem ?? GetParentTreeViewItem(parent);
            }
            return null;
        }

        private void dragHelper_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // The selection is either a TreeViewItem or a data object. The header is unwrapped so
            // the type checks below see the object shown.
            object selected = tree.SelectedItem;
            if (selected != null)
            {
                if (selected is System.Windows.Controls.TreeViewItem)
                    selected = ((System.Windows.Controls.TreeViewItem)selected).Header;

                // DoDragDrop blocks until the drop ends, so whatever the drop target does happens
                // inside this undo group.
                using (Wpf.UndoManager.BeginGroup("Objects dock drag drop"))
                {
                    if (selected is Wpf.Controls.EditablePropertyInfo)
                    {
                        Wpf.Controls.EditablePropertyInfo prop = (Wpf.Controls.EditablePropertyInfo)selected;

                        // A property node's owner is its enclosing tree item. Commands are tested
                        // before the general WigoObjectBase case. An owner that is neither starts
                        // no drag.
                        System.Windows.Controls.TreeViewItem selectedObject = GetParentTreeViewItem(SelectedTreeViewItem);
                        if (selectedObject.Header is Wherigo.WigoCommand)
                        {
                            Wherigo.WigoCommand command = (Wherigo.WigoCommand)selectedObject.Header;

                            DragActionData data = new DragActionData(new ActionBase[]
                            {
                                new Wherigo.Actions.ObjectPropertyReferenceExpressionAction()
                                {
                                    Target = command,
                                    Property = prop.Property,
                                }
                            });
                            DragDrop.DoDragDrop(this, data, DragDropEffects.Copy);
                        }
                        else if (selectedObject.Header is Wherigo.WigoObjectBase)
                        {
                            Wherigo.WigoObjectBase target = (Wherigo.WigoObjectBase)selectedObject.Header;

                            DragActionData data = new DragActionData(new ActionBase[]
                            {
                                new Wherigo.Actions.ObjectPropertyReferenceExpressionAction()
                                {
                                    Target = target,
                                    Property = prop.Property,
                                }
                            });
                            DragDrop.DoDragDrop(this, data, DragDropEffects.Copy);
                        }
                    }
                    else if (selected is Wherigo.WigoVariable)
                    {
                        // Variables are tested before WigoObjectBase, so they give a reference to
                        // the variable rather than a plain object expression.
                        Wherigo.WigoObject variable = (Wherigo.WigoObject)selected;
                        DragActionData data = new DragActionData(new ActionBase[]
                        {
                            new Wherigo.Actions.ObjectReferenceExpressionAction()
                            {
                                Target = variable,
                            }
                        });
                        DragDrop.DoDragDrop(this, data, DragDropEffects.Copy);
                    }
                    else if (selected is Wherigo.WigoObjectBase)
                    {
                        Wherigo.WigoObjectBase target = (Wherigo.WigoObjectBase)selected;
                        DragActionData data = new DragActionData(new ActionBase[]
                        {
                            new Wherigo.Actions.ObjectExpressionAction()
                            {
                                Target = target,
                            }
                        });
                        DragDrop.DoDragDrop(this, data, DragDropEffects.Copy);
                    }
                }
            }
        }

        #endregion
    }
}
