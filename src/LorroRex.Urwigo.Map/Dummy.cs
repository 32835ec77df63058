/*
 * Declares an internal class with no state, whose constructor does nothing.
 */
using System.Windows;
using Microsoft.Maps.MapControl.WPF;

namespace LorroRex.Urwigo.Map
{
	class Dummy
	{
		public Dummy()
		{
		}
	}
}
