/*
 * Shows an editable zone on a map: each point in Points becomes a draggable pushpin, and three or
 * more points are also drawn as a green translucent polygon. A short click on the map adds a
 * point, right-clicking a pin removes it, and dragging a pin rewrites its point in place.
 * Collection changes, heard through a weak listener, rebuild all pins, except during a drag, when
 * m_ignorePointChange suppresses that and only the polygon is redrawn. The cartridge's zones can
 * be overlaid in red, and OK stores the map's center, zoom and mode as defaults for the next
 * opening.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LorroRex.Urwigo.Map;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Controls {
	using MS = Microsoft.Maps.MapControl.WPF;
	/// <summary>
	/// Interaction logic for ZonePointsMapDialog.xaml
	/// </summary>
	[ComVisible(true)]
	public partial class ZonePointsMapDialog : Window, IWeakEventListener {
		#region Points
		public static readonly DependencyProperty PointsProperty =
			DependencyProperty.Register(
				"Points",
				typeof(IList<WigoCoordinate>),
				typeof(ZonePointsMapDialog),
				new PropertyMetadata(null, OnPointsChanged));
		public IList<WigoCoordinate> Points {
			get { return (IList<WigoCoordinate>)GetValue(PointsProperty); }
			set { SetValue(PointsProperty, value); }
		}
		#endregion

		#region Change management.
		/// <summary>
		/// Map taken from the hosted map control; all pins and polygons are added to its children.
		/// </summary>
		private MS.Map m_map;
		/// <summary>
		/// Pin being dragged; set only after it captures the mouse, cleared when capture is lost.
		/// </summary>
		private MS.Pushpin m_dragPin;
		/// <summary>
		/// Polygon for the edited points, or null when there are fewer than three.
		/// </summary>
		private MS.MapPolygon m_poly;
		/// <summary>
		/// Viewport offset from the cursor to the pin at drag start, added back on each move so the
		/// pin keeps its place under the cursor instead of jumping.
		/// </summary>
		private Vector m_mouseToPin;
		/// <summary>
		/// Zone overlay polygons, kept so UpdateZones can remove them before redrawing.
		/// </summary>
		private List<MS.MapPolygon> m_zones = new List<MS.MapPolygon>();
		private List<MS.Pushpin> m_pins = new List<MS.Pushpin>();
		/// <summary>
		/// While above zero, collection changes do not rebuild the pins.
		/// </summary>
		private int m_ignorePointChange;
		#endregion

		#region Constructor / Initialization.
		public ZonePointsMapDialog() {
			InitializeComponent();
			m_map = map.Map;
			m_map.MouseLeftButtonDown += m_map_MouseLeftButtonDown;
			m_map.MouseLeftButtonUp += m_map_MouseLeftButtonUp;
			// The stored Point holds latitude in X and longitude in Y, the order OnOK writes.
			m_map.Center = new MS.Location(Properties.Settings.Default.DefaultMapsCenter.X, Properties.Settings.Default.DefaultMapsCenter.Y);
			m_map.ZoomLevel = Properties.Settings.Default.DefaultMapsZoom;
			// An unrecognised id leaves the map's own default mode.
			switch (Properties.Settings.Default.DefaultMapTypeId) {
			case "hybrid":
				m_map.Mode = new MS.AerialMode(true);
				break;
			case "satellite":
				m_map.Mode = new MS.AerialMode(false);
				break;
			case "roads":
				m_map.Mode = new MS.RoadMode();
				break;
			}
			UpdateZones();
		}

		/// <summary>
		/// Viewport position of the last left press, compared on release to tell a click from a
		/// pan.
		/// </summary>
		private Point m_mouseDownPt;
		void m_map_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			if (this.Points != null)
				m_mouseDownPt = e.GetPosition(m_map);
		}

		void m_map_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			if (this.Points != null) {
				var pt = e.GetPosition(m_map);
				// A release within 2 pixels of the press counts as a click: press at (100,100),
				// release at (101,101) is about 1.4 apart and adds a point; a longer move is a pan
				// and adds nothing.
				if ((m_mouseDownPt - pt).Length <= 2) {
					var loc = m_map.ViewportPointToLocation(pt);
					this.Points.Add(new WigoCoordinate(loc.Latitude, loc.Longitude));
				}
			}
		}
		#endregion

		#region Property change handling.
		/// <summary>
		/// The listener is attached only when the list raises change notifications; a plain IList
		/// is drawn once and not tracked.
		/// </summary>
		private static void OnPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var dialog = (ZonePointsMapDialog)d;
			if (e.OldValue is INotifyCollectionChanged)
				CollectionChangedEventManager.RemoveListener((INotifyCollectionChanged)e.OldValue, dialog);
			if (e.NewValue is INotifyCollectionChanged)
				CollectionChangedEventManager.AddListener((INotifyCollectionChanged)e.NewValue, dialog);
			dialog.UpdatePoints();
		}

		private void RemovePoly() {
			if (m_poly != null) {
				m_map.Children.Remove(m_poly);
				m_poly = null;
			}
		}
		private void RebuildPoly() {
			RemovePoly();
			// A polygon needs three vertices, so with two or fewer points only pins are shown.
			if (this.Points.Count > 2) {
				m_poly = new MS.MapPolygon();
				m_poly.Locations = new MS.LocationCollection();
				foreach (var point in this.Points)
					m_poly.Locations.Add(new MS.Location(point.Latitude, point.Longitude));
				m_poly.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromScRgb(0.5f, 0f, 1f, 0f));
				m_poly.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
				m_poly.StrokeThickness = 0.5;
				m_map.Children.Add(m_poly);
			}
		}

		private void OnPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if (this.m_ignorePointChange > 0)
				return;

			UpdatePoints();
		}
		#endregion

		#region UI.
		/// <summary>
		/// Every pin is discarded and recreated; each pin's Tag holds its index in Points, which
		/// the drag and remove handlers rely on, so pins must be rebuilt whenever indices shift.
		/// </summary>
		private void UpdatePoints() {
			foreach (var pin in m_pins)
				m_map.Children.Remove(pin);
			m_pins.Clear();

			if (Points != null) {
				for (int i = 0; i < this.Points.Count; i++) {
					var point = this.Points[i];
					var pin = new MS.Pushpin { Location = new MS.Location(point.Latitude, point.Longitude), Tag = i };
					// Z-index 10 draws pins above the polygons, which are added without one.
					Panel.SetZIndex(pin, 10);
					pin.MouseRightButtonDown += pin_MouseRightButtonDown;
					pin.MouseLeftButtonDown += m_pin_MouseLeftButtonDown;
					pin.MouseLeftButtonUp += m_pin_MouseLeftButtonUp;
					pin.LostMouseCapture += new MouseEventHandler(m_pin_LostMouseCapture);
					m_map.Children.Add(pin);
					m_pins.Add(pin);
				}
				RebuildPoly();
			}
		}

		void m_pin_LostMouseCapture(object sender, MouseEventArgs e) {
			m_dragPin = null;
			m_map.MouseMove -= m_map_MouseMove;
		}

		void m_pin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			var pin = (MS.Pushpin)sender;
			// Marking the release handled keeps the map's own button-up handler from taking it as
			// a click that adds a point.
			e.Handled = true;
			// Releasing capture raises LostMouseCapture, which ends the drag.
			pin.ReleaseMouseCapture();
		}

		void m_pin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			var pin = (MS.Pushpin)sender;
			e.Handled = true;
			// Dragging starts only if capture succeeds; the map's MouseMove handler stays attached
			// just for the drag.
			if (pin.CaptureMouse()) {
				m_dragPin = pin;
				m_map.MouseMove += m_map_MouseMove;
				m_mouseToPin = Point.Subtract(m_map.LocationToViewportPoint(pin.Location), e.GetPosition(m_map));
			}
		}

		void m_map_MouseMove(object sender, MouseEventArgs e) {
			if (m_dragPin == null)
				return;
			e.Handled = true;
			var index = (int)m_dragPin.Tag;
			m_dragPin.Location = m_map.ViewportPointToLocation(Point.Add(e.GetPosition(m_map), m_mouseToPin));
			// Replacing the item raises a collection change; the counter keeps it from rebuilding
			// all pins mid-drag, which would discard the pin being moved.
			this.m_ignorePointChange++;
			try {
				this.Points[index] = new WigoCoordinate(m_dragPin.Location.Latitude, m_dragPin.Location.Longitude);
				RebuildPoly();
			} finally {
				this.m_ignorePointChange--;
			}
		}

		void pin_MouseRightButtonDown(object sender, MouseButtonEventArgs e) {
			var pin = (MS.Pushpin)sender;
			var index = (int)pin.Tag;
			// Removal shifts later indices; the resulting collection change rebuilds the pins with
			// fresh Tags.
			if (Points != null && index < this.Points.Count)
				this.Points.RemoveAt(index);
		}

		protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
			if (managerType == typeof(CollectionChangedEventManager)) {
				OnPointsCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
				return true;
			}
			return false;
		}
		#endregion

		#region IWeakEventListener Members
		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
			return this.ReceiveWeakEvent(managerType, sender, e);
		}
		#endregion

		#region Commands.

		private void OnOK(object sender, RoutedEventArgs e) {
			Properties.Settings.Default.DefaultMapsCenter = new Point(m_map.Center.Latitude, m_map.Center.Longitude);
			Properties.Settings.Default.DefaultMapsZoom = m_map.ZoomLevel;
			// Aerial with labels is saved as hybrid, without labels as satellite, anything else as
			// roads: the three ids the constructor reads.
			Properties.Settings.Default.DefaultMapTypeId = m_map.Mode is MS.AerialMode ? ((MS.AerialMode)m_map.Mode).Labels ? "hybrid" : "satellite" : "roads";
			Properties.Settings.Default.Save();
			// Setting DialogResult closes the window and makes ShowDialog return true, so the
			// editor keeps the edits.
			this.DialogResult = true;
		}

		private void OnCancel(object sender, RoutedEventArgs e) {
			this.DialogResult = false;
		}

		private void OnShowZones(object sender, EventArgs e) {
			this.UpdateZones();
		}

		/// <summary>
		/// Each call removes the previous overlay, then, if the checkbox is checked, draws every
		/// zone in the open cartridge in translucent red.
		/// </summary>
		private void UpdateZones() {
			foreach (var poly in m_zones)
				m_map.Children.Remove(poly);
			m_zones.Clear();

			if (showZones.IsChecked == true) {
				foreach (var zone in App.MainWindow.Cartridge.Zones) {
					var poly = new MS.MapPolygon();
					poly.Locations = new MS.LocationCollection();
					foreach (var point in zone.Points)
						poly.Locations.Add(new MS.Location(point.Latitude, point.Longitude));
					poly.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromScRgb(0.25f, 1f, 0f, 0f));
					poly.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
					poly.StrokeThickness = 0.5;
					m_map.Children.Add(poly);
					m_zones.Add(poly);
				}
			}
		}

		private void OnCenterZones(object sender, EventArgs e) {
			var zones = App.MainWindow.Cartridge.Zones;
			// The view fits the bounding box of all zone points; a zero-width box, such as from a
			// single point, leaves the view unchanged.
			if (zones.Count > 0) {
				var rect = new MS.LocationRect(zones.SelectMany(x => x.Points).Select(x => new MS.Location(x.Latitude, x.Longitude)).ToArray());
				if (rect.Width != 0)
					m_map.SetView(rect);
			}
		}

		private void OnCenterPoints(object sender, EventArgs e) {
			var points = this.Points;
			if (points != null && points.Count > 0) {
				var rect = new MS.LocationRect(points.Select(x => new MS.Location(x.Latitude, x.Longitude)).ToArray());
				// Points sharing one longitude give zero width, and the view then stays as it is.
				if (rect.Width != 0)
					m_map.SetView(rect);
			}
		}

		/// <summary>
		/// With no list, a new empty collection is assigned, which goes through OnPointsChanged and
		/// starts tracking; otherwise clearing notifies the listener, which removes every pin and
		/// the polygon.
		/// </summary>
		private void OnRemovePoints(object sender, EventArgs e) {
			if (this.Points == null)
				this.Points = new System.Collections.ObjectModel.ObservableCollection<WigoCoordinate>();
			else
				this.Points.Clear();
		}
		#endregion
	}
}
