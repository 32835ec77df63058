// Stands in for the maker's Pushpin2 (written from Urwigo's callers): the Bing Maps Pushpin that the map dialogs let
// the user drag. It lives in the Bing Maps namespace because the dialogs name it MS.Pushpin2 and Pushpin2.
using System.Windows.Input;

namespace Microsoft.Maps.MapControl.WPF
{
	/// <summary>
	/// A pushpin that shows it can be grabbed: the dialogs move it with mouse capture.
	/// </summary>
	public class Pushpin2 : Pushpin
	{
		/// <summary>
		/// Creates a pin without location.
		/// </summary>
		public Pushpin2()
		{
			Cursor = Cursors.Hand;
		}
	}
}
