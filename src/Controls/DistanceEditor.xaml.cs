/*
 * Keeps a bindable Distance in sync with a separate number and unit. A change to Distance is split
 * into DistanceValue and DistanceUnit, and a change to either of those rebuilds Distance from
 * both. The shared m_valueChanging flag keeps each direction's writes from setting off the other
 * handler.
 */
using System.Windows;
using System.Windows.Controls;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for DistanceEditor.xaml
	/// </summary>
	public partial class DistanceEditor : UserControl
	{
		/// <summary>
		/// Binds two-way by default, so a distance rebuilt from the number and unit flows back to
		/// the bound source without the binding having to ask for it.
		/// </summary>
		public static readonly DependencyProperty DistanceProperty =
			DependencyProperty.Register("Distance", typeof(WigoDistance), typeof(DistanceEditor), new FrameworkPropertyMetadata(default(WigoDistance), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDistanceChanged));
		internal static readonly DependencyProperty DistanceValueProperty =
			DependencyProperty.Register("DistanceValue", typeof(double), typeof(DistanceEditor), new PropertyMetadata(0.0, OnDistanceValueUnitChanged));
		internal static readonly DependencyProperty DistanceUnitProperty =
			DependencyProperty.Register("DistanceUnit", typeof(WigoDistanceUnit), typeof(DistanceEditor), new PropertyMetadata(WigoDistanceUnit.Meters, OnDistanceValueUnitChanged));
		public WigoDistance Distance
		{
			get { return (WigoDistance) GetValue(DistanceProperty); }
			set { SetValue(DistanceProperty, value); }
		}
		internal double DistanceValue
		{
			get { return (double) GetValue(DistanceValueProperty); }
			set { SetValue(DistanceValueProperty, value); }
		}
		internal WigoDistanceUnit DistanceUnit
		{
			get { return (WigoDistanceUnit) GetValue(DistanceUnitProperty); }
			set { SetValue(DistanceUnitProperty, value); }
		}

		/// <summary>
		/// Set while either handler writes the other side. Without it, setting DistanceValue in
		/// OnDistanceChanged would build a new Distance from the new value and the still-old unit,
		/// and that would overwrite the incoming distance.
		/// </summary>
		private bool m_valueChanging;

		public DistanceEditor()
		{
			InitializeComponent();
		}

		private static void OnDistanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var _this = (DistanceEditor) d;
			var value = (WigoDistance) e.NewValue;
			if (!_this.m_valueChanging)
			{
				_this.m_valueChanging = true;
				try
				{
					_this.DistanceValue = value.Value;
					_this.DistanceUnit = value.Unit;
				}
				finally
				{
					// Cleared in finally so that a failing set does not leave syncing switched off
					// for good.
					_this.m_valueChanging = false;
				}
			}
		}

		private static void OnDistanceValueUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var _this = (DistanceEditor) d;
			if (!_this.m_valueChanging)
			{
				_this.m_valueChanging = true;
				try
				{
					// Both current properties are read, so a change to only one of them keeps the
					// other as it is in the new distance.
					_this.Distance = new WigoDistance(_this.DistanceValue, _this.DistanceUnit);
				}
				finally
				{
					_this.m_valueChanging = false;
				}
			}
		}
	}
}
