/*
 * Builds a two-note .fdl stream in memory, loads it with MusicSheet.LoadBinary, and checks the
 * .wav that WriteWav produces: a 44-byte RIFF header for 16-bit mono sound at 44100 Hz, followed
 * by the sample data.
 */
using System;
using System.IO;
using System.Text;
using LorroRex.Urwigo.Sound;
using Xunit;

namespace Urwigo.Tests
{
	/// <summary>
	/// SoundPlayerControl plays an .fdl resource by reading it with MusicSheet.LoadBinary and writing it as .wav.
	/// </summary>
	public class MusicSheetTests
	{
		[Fact]
		public void FdlToneFileBecomesWav()
		{
			MemoryStream fdl = new MemoryStream();
			BinaryWriter writer = new BinaryWriter( fdl );
			// Each note is three ushorts, written little-endian by BinaryWriter; the sample count
			// below takes each note's third value as milliseconds.
			foreach( ushort[] note in new[] { new ushort[] { 0, 440, 100 }, new ushort[] { 1, 880, 50 } } )
				foreach( ushort value in note )
					writer.Write( value );
			fdl.Position = 0;

			MusicSheet sheet = MusicSheet.LoadBinary( fdl );
			MemoryStream wav = new MemoryStream();
			sheet.WriteWav( wav );

			byte[] data = wav.ToArray();
			// 4410 + 2205 = 6615 samples at two bytes each, so the data chunk is 13230 bytes and
			// the RIFF size is 36 + 13230.
			int samples = 44100 * 100 / 1000 + 44100 * 50 / 1000;
			Assert.Equal( 2, sheet.Notes.Count );
			Assert.Equal( "RIFF", Encoding.ASCII.GetString( data, 0, 4 ) );
			Assert.Equal( 36 + samples * 2, BitConverter.ToInt32( data, 4 ) );
			Assert.Equal( "WAVEfmt ", Encoding.ASCII.GetString( data, 8, 8 ) );
			Assert.Equal( 44100, BitConverter.ToInt32( data, 24 ) );
			Assert.Equal( 44100 * 2, BitConverter.ToInt32( data, 28 ) );
			Assert.Equal( "data", Encoding.ASCII.GetString( data, 36, 4 ) );
			Assert.Equal( samples * 2, BitConverter.ToInt32( data, 40 ) );
			Assert.Equal( 44 + samples * 2, data.Length );
		}
	}
}
