/*
 * A dockable panel whose list boxes act as drag sources for actions. An ActionDragHelper watches
 * left mouse presses on the scroll viewer. Its ConsiderDrag override stores the ListBox under the
 * pointer in List, and the DragStarted handler reads that list. The handler packs the selected
 * actions into a DragActionData and starts a copy drag-and-drop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Controls
{
    /// <summary>
    /// Interaction logic for DiagramActionsDock.xaml
    /// </summary>
    public partial class DiagramActionsDock : AvalonDock.DockableContent
    {
        ActionDragHelper m_actionDragHelper;

        public DiagramActionsDock()
        {
            InitializeComponent();
            this.m_actionDragHelper = new ActionDragHelper(this);
            // The chained assignment gives both thresholds the same 1x1 size, so almost any
            // pointer movement counts.
            this.m_actionDragHelper.DragThreshold =
            this.m_actionDragHelper.CaptureThreshold = new Size(1, 1);

            this.m_actionDragHelper.AttachLeftPreview(this.scrollViewer);
            this.m_actionDragHelper.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(actionDragHelper_DragStarted);
        }

        void actionDragHelper_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // This is the list stored by the most recent ConsiderDrag call.
            var listBox = this.m_actionDragHelper.List;
            var data = new DragActionData(
                                    listBox.SelectedItems.Cast<ListBoxItem>()
                                    .Select(x => (ActionBase)x.Content)
                                    .ToArray());
            // An empty selection starts no drag.
            if (data.Actions.Length > 0)
            {
                DragDrop.DoDragDrop(listBox, data, DragDropEffects.Copy);
            }
        }

        class ActionDragHelper : DragHelper
        {
            DiagramActionsDock m_dock;
            ListBox m_list;

            public ListBox List { get { return this.m_list; } }

            public ActionDragHelper(DiagramActionsDock dock)
            {
                this.m_dock = dock;
            }

            /// <summary>
            /// Presses whose routed Source is not a ListBoxItem never reach the base class, so they
            /// cannot begin a drag.
            /// </summary>
            public override void OnMouseXButtonDown(object sender, MouseButtonEventArgs e)
            {
                if (e.Source is ListBoxItem)
                {
                    base.OnMouseXButtonDown(sender, e);
                }
            }

            protected override bool ConsiderDrag(object sender, MouseEventArgs e)
            {
                if (e.OriginalSource is DependencyObject source)
                {
                    // The field is overwritten even when no ancestor ListBox is found, so List
                    // becomes null and the drag is refused.
                    this.m_list = source.TryFindVisualParent<ListBox>(this.Owner);
                    if (this.m_list != null)
                    {
                        return true;
                    }
                }
                return false;
            }

            protected override bool CaptureMouseOverride()
            {
                return true;
            }
        }
    }
}
