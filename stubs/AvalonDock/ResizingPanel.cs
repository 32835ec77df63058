// Stand-in for AvalonDock 1.2's ResizingPanel (written from Urwigo's callers): lays its children side by side with the
// sizes of their ResizeWidth/ResizeHeight, and lets the user drag the gaps between them.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AvalonDock
{
	/// <summary>
	/// Lays out its children in a row (<see cref="Orientation"/> Horizontal) or a column (Vertical). Each child takes the
	/// length given by <see cref="ResizeWidthProperty"/> or <see cref="ResizeHeightProperty"/>: pixels, or a share of the
	/// rest (star, the default). Dragging the gap between two children resizes them.
	/// </summary>
	public class ResizingPanel : Panel
	{
		private const double SplitterSize = 4;
		private const double MinChildSize = 20;

		private double[] m_sizes = new double[0];
		private int m_dragIndex = -1;
		private Point m_dragStart;
		private double[] m_dragSizes;
		private GridLength[] m_dragLengths;

		/// <summary>Identifies the <see cref="Orientation"/> dependency property.</summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
			typeof(Orientation), typeof(ResizingPanel),
			new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the ResizeWidth attached property: a child's width in a horizontal panel.</summary>
		public static readonly DependencyProperty ResizeWidthProperty = DependencyProperty.RegisterAttached("ResizeWidth",
			typeof(GridLength), typeof(ResizingPanel),
			new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>Identifies the ResizeHeight attached property: a child's height in a vertical panel.</summary>
		public static readonly DependencyProperty ResizeHeightProperty = DependencyProperty.RegisterAttached("ResizeHeight",
			typeof(GridLength), typeof(ResizingPanel),
			new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>
		/// Creates an empty panel.
		/// </summary>
		public ResizingPanel()
		{
			Background = Brushes.Transparent;
		}

		/// <summary>
		/// Gets or sets the direction in which the children are laid out.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>Gets the width of a child in a horizontal panel.</summary>
		public static GridLength GetResizeWidth(DependencyObject element)
		{
			return (GridLength)element.GetValue(ResizeWidthProperty);
		}

		/// <summary>Sets the width of a child in a horizontal panel.</summary>
		public static void SetResizeWidth(DependencyObject element, GridLength value)
		{
			element.SetValue(ResizeWidthProperty, value);
		}

		/// <summary>Gets the height of a child in a vertical panel.</summary>
		public static GridLength GetResizeHeight(DependencyObject element)
		{
			return (GridLength)element.GetValue(ResizeHeightProperty);
		}

		/// <summary>Sets the height of a child in a vertical panel.</summary>
		public static void SetResizeHeight(DependencyObject element, GridLength value)
		{
			element.SetValue(ResizeHeightProperty, value);
		}

		private bool IsHorizontal
		{
			get { return Orientation == Orientation.Horizontal; }
		}

		private DependencyProperty LengthProperty
		{
			get { return IsHorizontal ? ResizeWidthProperty : ResizeHeightProperty; }
		}

		/// <summary>
		/// Gives the pixel children their length and shares the rest among the star children by weight.
		/// </summary>
		private double[] Distribute(double total)
		{
			int count = InternalChildren.Count;
			double[] sizes = new double[count];
			total = Math.Max(0, total - SplitterSize * Math.Max(0, count - 1));
			double fixedSum = 0, stars = 0;
			for (int i = 0; i < count; i++)
			{
				GridLength length = (GridLength)InternalChildren[i].GetValue(LengthProperty);
				if (length.IsAbsolute)
				{
					sizes[i] = length.Value;
					fixedSum += length.Value;
				}
				else
				{
					stars += length.IsStar ? length.Value : 1;
				}
			}
			for (int i = 0; i < count; i++)
			{
				GridLength length = (GridLength)InternalChildren[i].GetValue(LengthProperty);
				if (length.IsAbsolute)
				{
					if (fixedSum > total)
						sizes[i] *= total / fixedSum;
				}
				else
				{
					sizes[i] = stars > 0 ? Math.Max(0, total - fixedSum) * (length.IsStar ? length.Value : 1) / stars : 0;
				}
			}
			return sizes;
		}

		/// <summary>
		/// Measures each child in its share of the available length.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			double along = IsHorizontal ? availableSize.Width : availableSize.Height;
			double across = IsHorizontal ? availableSize.Height : availableSize.Width;
			double[] sizes = double.IsInfinity(along) ? null : Distribute(along);
			double sum = 0, max = 0;
			for (int i = 0; i < InternalChildren.Count; i++)
			{
				UIElement child = InternalChildren[i];
				double length = sizes == null ? double.PositiveInfinity : sizes[i];
				child.Measure(IsHorizontal ? new Size(length, across) : new Size(across, length));
				sum += IsHorizontal ? child.DesiredSize.Width : child.DesiredSize.Height;
				max = Math.Max(max, IsHorizontal ? child.DesiredSize.Height : child.DesiredSize.Width);
			}
			if (sizes != null)
				sum = along;
			return IsHorizontal ? new Size(sum, max) : new Size(max, sum);
		}

		/// <summary>
		/// Places the children one after the other with a gap between them.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			m_sizes = Distribute(IsHorizontal ? finalSize.Width : finalSize.Height);
			double offset = 0;
			for (int i = 0; i < InternalChildren.Count; i++)
			{
				Rect rect = IsHorizontal
					? new Rect(offset, 0, m_sizes[i], finalSize.Height)
					: new Rect(0, offset, finalSize.Width, m_sizes[i]);
				InternalChildren[i].Arrange(rect);
				offset += m_sizes[i] + SplitterSize;
			}
			return finalSize;
		}

		/// <summary>
		/// Shows the resize cursor over the gaps between the children.
		/// </summary>
		protected override void OnQueryCursor(QueryCursorEventArgs e)
		{
			base.OnQueryCursor(e);
			if (e.OriginalSource == this)
			{
				e.Cursor = IsHorizontal ? Cursors.SizeWE : Cursors.SizeNS;
				e.Handled = true;
			}
		}

		/// <summary>
		/// Starts dragging the gap under the mouse.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			if (e.OriginalSource != this || e.Handled)
				return;
			Point position = e.GetPosition(this);
			double at = IsHorizontal ? position.X : position.Y;
			double offset = 0;
			for (int i = 0; i < m_sizes.Length - 1; i++)
			{
				offset += m_sizes[i];
				if (at >= offset && at <= offset + SplitterSize && CaptureMouse())
				{
					m_dragIndex = i;
					m_dragStart = position;
					m_dragSizes = (double[])m_sizes.Clone();
					m_dragLengths = new GridLength[] { (GridLength)InternalChildren[i].GetValue(LengthProperty), (GridLength)InternalChildren[i + 1].GetValue(LengthProperty) };
					e.Handled = true;
					return;
				}
				offset += SplitterSize;
			}
		}

		/// <summary>
		/// Moves the dragged gap: the two children beside it trade length, each keeping its unit (pixels or star).
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (m_dragIndex < 0 || !IsMouseCaptured)
				return;
			Vector moved = e.GetPosition(this) - m_dragStart;
			double before = m_dragSizes[m_dragIndex], after = m_dragSizes[m_dragIndex + 1];
			double delta = Math.Max(MinChildSize - before, Math.Min(after - MinChildSize, IsHorizontal ? moved.X : moved.Y));
			if (before + after < 2 * MinChildSize)
				return;
			Resize(InternalChildren[m_dragIndex], m_dragLengths[0], before, before + delta);
			Resize(InternalChildren[m_dragIndex + 1], m_dragLengths[1], after, after - delta);
		}

		/// <summary>
		/// Ends dragging a gap.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (m_dragIndex >= 0)
			{
				m_dragIndex = -1;
				ReleaseMouseCapture();
				e.Handled = true;
			}
		}

		private void Resize(UIElement child, GridLength length, double oldSize, double newSize)
		{
			if (length.IsAbsolute)
				child.SetValue(LengthProperty, new GridLength(newSize));
			else if (oldSize > 0)
				child.SetValue(LengthProperty, new GridLength((length.IsStar ? length.Value : 1) * newSize / oldSize, GridUnitType.Star));
		}
	}
}
