// Stand-in for the Bing Maps WPF control's MapMode, AerialMode and RoadMode (written from Urwigo's callers).
namespace Microsoft.Maps.MapControl.WPF
{
	/// <summary>
	/// The kind of map shown by a <see cref="Map"/>.
	/// </summary>
	public abstract class MapMode
	{
	}

	/// <summary>
	/// Aerial imagery, with or without labels (hybrid or satellite).
	/// </summary>
	public class AerialMode : MapMode
	{
		/// <summary>Creates the aerial mode, with labels (hybrid) or without (satellite).</summary>
		public AerialMode(bool labels)
		{
			Labels = labels;
		}

		/// <summary>Gets whether labels are shown over the imagery.</summary>
		public bool Labels { get; private set; }
	}

	/// <summary>
	/// The road map.
	/// </summary>
	public class RoadMode : MapMode
	{
	}
}
