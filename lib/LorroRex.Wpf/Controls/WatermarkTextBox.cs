/*
 * Shows a grey hint text over an empty, unfocused text box by placing an adorner in the box's
 * adorner layer. Load, text changes, focus changes and a new Watermark value all call
 * UpdateWatermark. It adds the adorner when the hint should show, redraws it, or removes it.
 * Unloading always removes it.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LorroRex.Wpf.Controls
{
	/// <summary>
	/// A text box that shows a grey <see cref="Watermark"/> text while it is empty and not focused.
	/// </summary>
	public class WatermarkTextBox : TextBox
	{
		/// <summary>
		/// Identifies the <see cref="Watermark"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string),
			typeof(WatermarkTextBox), new PropertyMetadata(null, OnWatermarkChanged));

		/// <summary>
		/// Null whenever no adorner of this box is in the layer; UpdateWatermark and RemoveAdorner
		/// keep it in step with the layer.
		/// </summary>
		private WatermarkAdorner m_adorner;

		/// <summary>
		/// Creates the text box.
		/// </summary>
		public WatermarkTextBox()
		{
			Loaded += delegate { UpdateWatermark(); };
			Unloaded += delegate { RemoveAdorner(); };
			TextChanged += delegate { UpdateWatermark(); };
			GotKeyboardFocus += delegate { UpdateWatermark(); };
			LostKeyboardFocus += delegate { UpdateWatermark(); };
		}

		/// <summary>
		/// Gets or sets the text shown while the box is empty and not focused.
		/// </summary>
		public string Watermark
		{
			get { return (string)GetValue(WatermarkProperty); }
			set { SetValue(WatermarkProperty, value); }
		}

		private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((WatermarkTextBox)d).UpdateWatermark();
		}

		private void UpdateWatermark()
		{
			// A change before the box is loaded shows nothing, but the Loaded handler runs this
			// again, so it is not lost.
			bool show = IsLoaded && !string.IsNullOrEmpty(Watermark) && string.IsNullOrEmpty(Text) && !IsKeyboardFocusWithin;
			if (!show)
			{
				RemoveAdorner();
				return;
			}
			if (m_adorner == null)
			{
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
				// Without an adorner layer among the box's ancestors nothing is shown and
				// m_adorner stays null, so a later call tries again.
				if (layer == null)
					return;
				m_adorner = new WatermarkAdorner(this);
				layer.Add(m_adorner);
			}
			// Redraws an existing adorner so a new Watermark text or font is picked up.
			m_adorner.InvalidateVisual();
		}

		private void RemoveAdorner()
		{
			if (m_adorner == null)
				return;
			AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
			if (layer != null)
				layer.Remove(m_adorner);
			m_adorner = null;
		}

		/// <summary>Draws the watermark over the text box.</summary>
		private sealed class WatermarkAdorner : Adorner
		{
			private readonly WatermarkTextBox m_box;

			public WatermarkAdorner(WatermarkTextBox box)
				: base(box)
			{
				m_box = box;
				// Mouse clicks pass through the watermark to the text box below.
				IsHitTestVisible = false;
			}

			protected override void OnRender(DrawingContext drawingContext)
			{
				FormattedText text = new FormattedText(m_box.Watermark ?? string.Empty, CultureInfo.CurrentUICulture,
					m_box.FlowDirection, new Typeface(m_box.FontFamily, m_box.FontStyle, m_box.FontWeight, m_box.FontStretch),
					m_box.FontSize, SystemColors.GrayTextBrush, VisualTreeHelper.GetDpi(m_box).PixelsPerDip);
				// Example: width 100 with padding 2 on each side leaves 100 - 4 - 6 = 90; a box
				// narrower than that still gets 1.
				text.MaxTextWidth = System.Math.Max(1, m_box.ActualWidth - m_box.Padding.Left - m_box.Padding.Right - 6);
				text.MaxLineCount = 1;
				text.Trimming = TextTrimming.CharacterEllipsis;
				Thickness border = m_box.BorderThickness;
				// Starts inside border and padding, 3 to the right and 1 down.
				drawingContext.DrawText(text, new Point(border.Left + m_box.Padding.Left + 3, border.Top + m_box.Padding.Top + 1));
			}
		}
	}
}
