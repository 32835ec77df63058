// Stand-in for the Bing Maps WPF control's Map (written from Urwigo's callers): a Web-Mercator view of the world
// given by Center and ZoomLevel that the user pans by dragging and zooms with the wheel. Its children are placed at
// their projected points: pushpins at their Location, polygons over the whole view. No tiles are loaded; the
// background is plain, its colour depending on Mode.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Microsoft.Maps.MapControl.WPF
{
	/// <summary>
	/// A map view. At zoom level z the world is a square of 256·2^z pixels in the Web-Mercator projection.
	/// </summary>
	public class Map : Panel
	{
		private const double TileSize = 256;
		private const double MinZoomLevel = 1;
		private const double MaxZoomLevel = 21;
		private const double MaxLatitude = 85.05112878;

		private static readonly Brush s_roadBackground = Freeze(new SolidColorBrush(Color.FromRgb(0xEE, 0xEB, 0xE1)));
		private static readonly Brush s_aerialBackground = Freeze(new SolidColorBrush(Color.FromRgb(0x3B, 0x4A, 0x3A)));

		private Point m_panStart;
		private Point m_panCenter;

		/// <summary>Identifies the <see cref="Center"/> dependency property.</summary>
		public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center",
			typeof(Location), typeof(Map),
			new PropertyMetadata(null, OnViewChanged));

		/// <summary>Identifies the <see cref="ZoomLevel"/> dependency property.</summary>
		public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel",
			typeof(double), typeof(Map),
			new PropertyMetadata(MinZoomLevel, OnViewChanged, CoerceZoomLevel));

		/// <summary>Identifies the <see cref="Mode"/> dependency property.</summary>
		public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode",
			typeof(MapMode), typeof(Map),
			new PropertyMetadata(null, OnModeChanged));

		/// <summary>
		/// Creates a road map of the whole world.
		/// </summary>
		public Map()
		{
			ClipToBounds = true;
			Center = new Location(0, 0);
			Mode = new RoadMode();
		}

		/// <summary>
		/// Gets or sets the location shown in the middle of the view.
		/// </summary>
		public Location Center
		{
			get { return (Location)GetValue(CenterProperty); }
			set { SetValue(CenterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the zoom level, from 1 (whole world) to 21.
		/// </summary>
		public double ZoomLevel
		{
			get { return (double)GetValue(ZoomLevelProperty); }
			set { SetValue(ZoomLevelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the kind of map (<see cref="RoadMode"/> or <see cref="AerialMode"/>).
		/// </summary>
		public MapMode Mode
		{
			get { return (MapMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}

		/// <summary>
		/// Centres the view on a location at a zoom level.
		/// </summary>
		public void SetView(Location center, double zoomLevel)
		{
			Center = center;
			ZoomLevel = zoomLevel;
		}

		/// <summary>
		/// Centres the view on a rectangle at the highest zoom level at which it fits in the view.
		/// </summary>
		public void SetView(LocationRect boundingRectangle)
		{
			Point northwest = ToWorld(boundingRectangle.Northwest, TileSize);
			Point southeast = ToWorld(boundingRectangle.Southeast, TileSize);
			double scale = Math.Min(
				Fit(ActualWidth, southeast.X - northwest.X),
				Fit(ActualHeight, southeast.Y - northwest.Y));
			Center = FromWorld(new Point((northwest.X + southeast.X) / 2, (northwest.Y + southeast.Y) / 2), TileSize);
			if (!double.IsInfinity(scale))
				ZoomLevel = Math.Log(scale * 0.9, 2);
		}

		/// <summary>
		/// Gets the point of the view (in device-independent pixels from its top left) where a location is shown.
		/// </summary>
		public Point LocationToViewportPoint(Location location)
		{
			double size = WorldSize;
			return ToWorld(location, size) - ToWorld(Center, size) + new Point(ActualWidth / 2, ActualHeight / 2);
		}

		/// <summary>
		/// Gets the location shown at a point of the view; the inverse of <see cref="LocationToViewportPoint"/>.
		/// </summary>
		public Location ViewportPointToLocation(Point viewportPoint)
		{
			double size = WorldSize;
			return FromWorld(viewportPoint - new Point(ActualWidth / 2, ActualHeight / 2) + ToWorld(Center, size), size);
		}

		private double WorldSize
		{
			get { return TileSize * Math.Pow(2, ZoomLevel); }
		}

		/// <summary>
		/// Projects a location to the world square of the given size (Web Mercator, origin at 180° W, 85.05° N).
		/// </summary>
		private static Point ToWorld(Location location, double size)
		{
			double latitude = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, location.Latitude));
			double sin = Math.Sin(latitude * Math.PI / 180);
			double x = (location.Longitude + 180) / 360;
			double y = 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
			return new Point(x * size, y * size);
		}

		/// <summary>
		/// The inverse of <see cref="ToWorld"/>; the longitude is brought into [-180, 180).
		/// </summary>
		private static Location FromWorld(Point point, double size)
		{
			double longitude = point.X / size * 360 - 180;
			longitude = ((longitude + 180) % 360 + 360) % 360 - 180;
			double y = 0.5 - point.Y / size;
			double latitude = 90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI;
			return new Location(Math.Max(-MaxLatitude, Math.Min(MaxLatitude, latitude)), longitude);
		}

		private static double Fit(double viewLength, double worldLength)
		{
			return worldLength > 0 ? (viewLength > 0 ? viewLength : TileSize) / worldLength : double.PositiveInfinity;
		}

		/// <summary>
		/// Measures the children: pushpins at their own size, other children in the whole view.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			foreach (UIElement child in InternalChildren)
				child.Measure(child is Pushpin ? new Size(double.PositiveInfinity, double.PositiveInfinity) : availableSize);
			return new Size(
				double.IsInfinity(availableSize.Width) ? TileSize : availableSize.Width,
				double.IsInfinity(availableSize.Height) ? TileSize : availableSize.Height);
		}

		/// <summary>
		/// Places each pushpin with the bottom middle of its tip at its projected location, and other children over
		/// the whole view (polygons draw themselves at their projected points).
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (UIElement child in InternalChildren)
			{
				Pushpin pin = child as Pushpin;
				if (pin != null && pin.Location != null)
				{
					Point point = LocationToViewportPoint(pin.Location);
					Size size = pin.DesiredSize;
					pin.Arrange(new Rect(new Point(point.X - size.Width / 2, point.Y - size.Height), size));
				}
				else
				{
					child.Arrange(new Rect(finalSize));
				}
			}
			return finalSize;
		}

		/// <summary>
		/// Keeps the children in place when the view is resized.
		/// </summary>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			Reproject();
		}

		/// <summary>
		/// Starts panning when the press is not taken by a child (such as a pushpin being dragged).
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			if (!e.Handled && CaptureMouse())
			{
				m_panStart = e.GetPosition(this);
				m_panCenter = ToWorld(Center, WorldSize);
			}
		}

		/// <summary>
		/// Pans: the location under the mouse at the press stays under the mouse.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (IsMouseCaptured && e.LeftButton == MouseButtonState.Pressed)
				Center = FromWorld(m_panCenter - (e.GetPosition(this) - m_panStart), WorldSize);
		}

		/// <summary>
		/// Ends panning.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (IsMouseCaptured)
				ReleaseMouseCapture();
		}

		/// <summary>
		/// Zooms one level per wheel notch, keeping the location under the mouse in place.
		/// </summary>
		protected override void OnMouseWheel(MouseWheelEventArgs e)
		{
			base.OnMouseWheel(e);
			if (e.Handled)
				return;
			Point point = e.GetPosition(this);
			Location under = ViewportPointToLocation(point);
			ZoomLevel += e.Delta / 120.0;
			double size = WorldSize;
			Center = FromWorld(ToWorld(under, size) - (point - new Point(ActualWidth / 2, ActualHeight / 2)), size);
			e.Handled = true;
		}

		private void Reproject()
		{
			InvalidateArrange();
			foreach (UIElement child in InternalChildren)
			{
				if (child is MapPolygon)
				{
					child.InvalidateMeasure();
					child.InvalidateVisual();
				}
			}
		}

		private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Map)d).Reproject();
		}

		private static object CoerceZoomLevel(DependencyObject d, object value)
		{
			double zoomLevel = (double)value;
			return double.IsNaN(zoomLevel) ? MinZoomLevel : Math.Max(MinZoomLevel, Math.Min(MaxZoomLevel, zoomLevel));
		}

		private static void OnModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Map)d).Background = e.NewValue is AerialMode ? s_aerialBackground : s_roadBackground;
		}

		private static Brush Freeze(Brush brush)
		{
			brush.Freeze();
			return brush;
		}
	}
}
