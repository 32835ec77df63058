// Stand-in for the Bing Maps WPF control's Location, LocationCollection and LocationRect (written from Urwigo's callers).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Maps.MapControl.WPF
{
	/// <summary>
	/// A geographic position in degrees (WGS 84).
	/// </summary>
	public class Location
	{
		/// <summary>Creates a location from its latitude and longitude in degrees.</summary>
		public Location(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		/// <summary>Gets or sets the latitude in degrees, north positive.</summary>
		public double Latitude { get; set; }

		/// <summary>Gets or sets the longitude in degrees, east positive.</summary>
		public double Longitude { get; set; }
	}

	/// <summary>
	/// An observable list of locations, such as the corners of a <see cref="MapPolygon"/>.
	/// </summary>
	public class LocationCollection : ObservableCollection<Location>
	{
	}

	/// <summary>
	/// The smallest latitude/longitude rectangle holding a set of locations.
	/// </summary>
	public class LocationRect
	{
		/// <summary>
		/// Creates the rectangle bounding the given locations; for no locations all edges are 0.
		/// </summary>
		public LocationRect(IList<Location> locations)
		{
			if (locations == null)
				throw new ArgumentNullException("locations");
			if (locations.Count == 0)
				return;
			North = South = locations[0].Latitude;
			East = West = locations[0].Longitude;
			foreach (Location location in locations)
			{
				North = Math.Max(North, location.Latitude);
				South = Math.Min(South, location.Latitude);
				East = Math.Max(East, location.Longitude);
				West = Math.Min(West, location.Longitude);
			}
		}

		/// <summary>Gets the northern edge (latitude).</summary>
		public double North { get; private set; }

		/// <summary>Gets the southern edge (latitude).</summary>
		public double South { get; private set; }

		/// <summary>Gets the eastern edge (longitude).</summary>
		public double East { get; private set; }

		/// <summary>Gets the western edge (longitude).</summary>
		public double West { get; private set; }

		/// <summary>Gets the width in degrees of longitude.</summary>
		public double Width
		{
			get { return East - West; }
		}

		/// <summary>Gets the north-west corner.</summary>
		public Location Northwest
		{
			get { return new Location(North, West); }
		}

		/// <summary>Gets the south-east corner.</summary>
		public Location Southeast
		{
			get { return new Location(South, East); }
		}
	}
}
