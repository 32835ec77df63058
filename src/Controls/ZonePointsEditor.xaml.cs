/*
 * Keeps two views of a zone's points in step: the bound observable collection Points and an array
 * snapshot in InternalPoints. Changes to the collection arrive through a weak collection-changed
 * listener and rebuild the snapshot. Assigning a new snapshot replaces the collection's contents
 * inside one undo group. The m_updatingPoints flag stops each direction from echoing back into the
 * other. The edit command opens a map dialog on the same collection and rolls its changes back
 * through the undo manager unless the dialog returns true.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo;
using System.Windows.Threading;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Controls {
	/// <summary>
	/// Interaction logic for ZonePointsEditor.xaml
	/// </summary>
	public partial class ZonePointsEditor : UserControl, IWeakEventListener {
		#region Points
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ZonePointsEditor), new PropertyMetadata(false));
		public bool IsReadOnly {
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}

		public static readonly DependencyProperty PointsProperty =
			DependencyProperty.Register(
				"Points",
				typeof(System.Collections.ObjectModel.ObservableCollection<WigoCoordinate>),
				typeof(ZonePointsEditor),
				new PropertyMetadata(null, OnPointsChanged));
		public System.Collections.ObjectModel.ObservableCollection<WigoCoordinate> Points {
			get { return (System.Collections.ObjectModel.ObservableCollection<WigoCoordinate>)GetValue(PointsProperty); }
			set { SetValue(PointsProperty, value); }
		}

		/// <summary>
		/// Array snapshot of Points; assigning a new array copies it into Points unless the
		/// assignment came from RefreshPoints.
		/// </summary>
		internal static readonly DependencyProperty InternalPointsProperty =
			DependencyProperty.Register(
				"InternalPoints",
				typeof(WigoCoordinate[]),
				typeof(ZonePointsEditor),
				new PropertyMetadata(null, OnInternalPointsChanged));
		internal WigoCoordinate[] InternalPoints {
			get { return (WigoCoordinate[])GetValue(InternalPointsProperty); }
			set { SetValue(InternalPointsProperty, value); }
		}
		#endregion

		#region Change tracking
		/// <summary>
		/// Set while one side is being copied into the other, so the change notification that copy
		/// raises is ignored instead of looping back.
		/// </summary>
		private bool m_updatingPoints;
		#endregion

		public ZonePointsEditor() {
			InitializeComponent();
		}

		#region IWeakEventListener Members
		/// <summary>
		/// Only events from CollectionChangedEventManager are handled; returning false for any
		/// other manager tells WPF the event was not processed.
		/// </summary>
		protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
			if (managerType == typeof(CollectionChangedEventManager)) {
				OnPointsCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
				return true;
			}
			return false;
		}

		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
			return this.ReceiveWeakEvent(managerType, sender, e);
		}
		#endregion

		#region Property change handling.
		/// <summary>
		/// The weak listener moves from the old collection to the new one, then the snapshot is
		/// rebuilt; being weak, it does not keep this control alive through the collection.
		/// </summary>
		private static void OnPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			ZonePointsEditor editor = (ZonePointsEditor)d;
			if (e.OldValue != null)
				CollectionChangedEventManager.RemoveListener((INotifyCollectionChanged)e.OldValue, editor);
			if (e.NewValue != null)
				CollectionChangedEventManager.AddListener((INotifyCollectionChanged)e.NewValue, editor);
			editor.RefreshPoints();
		}

		private static void OnInternalPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			ZonePointsEditor editor = (ZonePointsEditor)d;
			if (!editor.m_updatingPoints && editor.Points != null) {
				editor.m_updatingPoints = true;
				try {
					// Clearing and refilling happen in one undo group, so replacing the list
					// undoes as a single step rather than one step per point.
					using (UndoManager.BeginGroup()) {
						editor.Points.Clear();
						foreach (var point in (WigoCoordinate[])e.NewValue)
							editor.Points.Add(point);
					}
				} finally {
					editor.m_updatingPoints = false;
				}
			}
		}

		private void OnPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if (!m_updatingPoints)
				this.RefreshPoints();
		}

		private void RefreshPoints() {
			m_updatingPoints = true;
			try {
				// A null Points gives a null snapshot; otherwise ToArray copies the current items.
				this.InternalPoints = Points != null ? Points.ToArray() : null;
			} finally {
				m_updatingPoints = false;
			}
		}
		#endregion

		#region Commands.

		private void EditClick(object sender, RoutedEventArgs e) {
			ZonePointsMapDialog dialog = new ZonePointsMapDialog();
			// The dialog binds to this control's Points, so it edits the same collection directly,
			// not a copy.
			dialog.SetBinding(ZonePointsMapDialog.PointsProperty, new Binding { Source = this, Path = new PropertyPath(PointsProperty) });
			dialog.Owner = App.MainWindow;
			bool? result;
			// All edits made while the dialog is open fall into one named undo group; if it closes
			// without OK (false or null), undoing that group reverts them.
			using (UndoManager.BeginGroup("Editing zone points"))
				result = dialog.ShowDialog();
			if (result != true)
				UndoManager.Undo();
		}
		#endregion
	}
}
