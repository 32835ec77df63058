// Stand-in for the Bing Maps WPF control's Pushpin (written from Urwigo's callers): a pin drawn with its tip at the
// projected point of its Location on the Map that holds it.
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Maps.MapControl.WPF
{
	/// <summary>
	/// A pin marking a location on a <see cref="Map"/>; the map places the tip (bottom middle) on the location.
	/// </summary>
	public class Pushpin : FrameworkElement
	{
		private const double HeadRadius = 9;
		private const double PinHeight = 28;

		private static readonly Brush s_fill = Freeze(new SolidColorBrush(Color.FromRgb(0xE8, 0x6A, 0x10)));
		private static readonly Pen s_outline = Freeze(new Pen(Brushes.White, 1.5));

		/// <summary>Identifies the <see cref="Location"/> dependency property.</summary>
		public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location",
			typeof(Location), typeof(Pushpin),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Gets or sets the location the pin marks; a pin without location is not drawn.
		/// </summary>
		public Location Location
		{
			get { return (Location)GetValue(LocationProperty); }
			set { SetValue(LocationProperty, value); }
		}

		/// <summary>
		/// Gets the size of the pin.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			return new Size(2 * HeadRadius, PinHeight);
		}

		/// <summary>
		/// Draws a round head above a point whose tip is the bottom middle of the pin.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			if (Location == null)
				return;
			StreamGeometry geometry = new StreamGeometry();
			using (StreamGeometryContext context = geometry.Open())
			{
				context.BeginFigure(new Point(HeadRadius, PinHeight), true, true);
				context.LineTo(new Point(HeadRadius * 0.2, HeadRadius * 1.5), true, true);
				context.ArcTo(new Point(HeadRadius * 1.8, HeadRadius * 1.5), new Size(HeadRadius, HeadRadius), 0, true, SweepDirection.Clockwise, true, true);
			}
			geometry.Freeze();
			drawingContext.DrawGeometry(s_fill, s_outline, geometry);
			drawingContext.DrawEllipse(Brushes.White, null, new Point(HeadRadius, HeadRadius), HeadRadius / 3, HeadRadius / 3);
		}

		private static T Freeze<T>(T freezable) where T : Freezable
		{
			freezable.Freeze();
			return freezable;
		}
	}
}
