using System.ComponentModel;
using System.Diagnostics;

namespace LorroRex.Diagnostics
{
	/// <summary>
	/// Helpers for starting other programs.
	/// </summary>
	public static class ProcessHelpers
	{
		/// <summary>
		/// Opens a document, a web address or a mailto: link with the program the system assigns to it.
		/// </summary>
		public static void Open( string target )
		{
			try
			{
				Process.Start( new ProcessStartInfo( target ) { UseShellExecute = true } );
			}
			catch( Win32Exception )
			{
			}
		}
	}
}
