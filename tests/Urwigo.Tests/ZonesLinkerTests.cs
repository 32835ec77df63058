using System;
using System.IO;
using System.Text;
using Groundspeak.Wherigo.ZonesLinker;
using Xunit;

namespace Urwigo.Tests
{
	/// <summary>
	/// Compiling offline packs a text media (.txt, Type "txt" in the exported Lua) into the .gwc as media type 49.
	/// </summary>
	public class ZonesLinkerTests
	{
		[Fact]
		public void TextMediaIsPacked()
		{
			string directory = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
			Directory.CreateDirectory( directory );
			try
			{
				File.WriteAllText( Path.Combine( directory, "note.txt" ), "Hello" );
				string gwc = Path.Combine( directory, "cartridge.gwc" );
				new ZonesLinker.UrwigoZonesLinker().CreateZonesFile2( "require \"Wherigo\"\ncartridge = Wherigo.ZCartridge()\n" +
					"Wherigo.ZMedia(cartridge).Resources = { { Type = \"txt\", Filename = \"note.txt\", Directives = {} } }\nreturn cartridge",
					directory, gwc, null, "Player", 0, "CODE", DeviceType.win32, EngineVersion.VER09 );

				byte[] data = File.ReadAllBytes( gwc );
				int media = BitConverter.ToInt32( data, 17 ); // object 1's address in the object table
				Assert.Equal( 1, data[media] );
				Assert.Equal( 49, BitConverter.ToInt32( data, media + 1 ) );
				Assert.Equal( "Hello", Encoding.ASCII.GetString( data, media + 9, BitConverter.ToInt32( data, media + 5 ) ) );
			}
			finally
			{
				Directory.Delete( directory, true );
			}
		}
	}
}
