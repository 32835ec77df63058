// Stands in for the maker's LorroRex.Urwigo.Map.MapControl (written from Urwigo's callers): hosts the Bing Maps Map
// the map dialogs work on, with buttons to switch between road, aerial and hybrid maps.
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Maps.MapControl.WPF;

namespace LorroRex.Urwigo.Map
{
	/// <summary>
	/// A map with a mode switch; the dialogs reach the map itself through <see cref="Map"/>.
	/// </summary>
	public class MapControl : UserControl
	{
		private readonly Microsoft.Maps.MapControl.WPF.Map m_map = new Microsoft.Maps.MapControl.WPF.Map();

		/// <summary>
		/// Creates the control with a road map of the whole world.
		/// </summary>
		public MapControl()
		{
			StackPanel modes = new StackPanel
			{
				Orientation = Orientation.Horizontal,
				HorizontalAlignment = HorizontalAlignment.Right,
				VerticalAlignment = VerticalAlignment.Top,
				Margin = new Thickness(4)
			};
			modes.Children.Add(CreateModeButton("Road", () => new RoadMode()));
			modes.Children.Add(CreateModeButton("Aerial", () => new AerialMode(false)));
			modes.Children.Add(CreateModeButton("Hybrid", () => new AerialMode(true)));

			Grid grid = new Grid();
			grid.Children.Add(m_map);
			// Added after the map in the same grid cell, so the buttons are drawn on top of it.
			grid.Children.Add(modes);
			Content = grid;
		}

		/// <summary>
		/// Gets the hosted map.
		/// </summary>
		public Microsoft.Maps.MapControl.WPF.Map Map
		{
			get { return m_map; }
		}

		private Button CreateModeButton(string text, Func<MapMode> createMode)
		{
			// Not focusable, so a click leaves keyboard focus where it was.
			Button button = new Button { Content = text, Padding = new Thickness(6, 1, 6, 1), Margin = new Thickness(2, 0, 0, 0), Focusable = false };
			// The mode is built anew on every click, so no MapMode instance is shared between
			// buttons or between clicks.
			button.Click += delegate { m_map.Mode = createMode(); };
			return button;
		}
	}
}
