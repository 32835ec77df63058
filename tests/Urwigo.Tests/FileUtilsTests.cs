using System;
using System.Collections.Generic;
using System.IO;
using LorroRex.Collections;
using LorroRex.IO;
using Xunit;

namespace Urwigo.Tests
{
	/// <summary>
	/// Adding a media file copies it beside the cartridge under a unique name, or refers to it by a relative path;
	/// the string obfuscation table of the Lua export is shuffled with the build's seed.
	/// </summary>
	public class FileUtilsTests
	{
		[Fact]
		public void UniqueFilenameAndRelativePath()
		{
			// A fresh directory per run keeps runs apart; the finally block deletes it even when
			// an assertion fails.
			string directory = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
			Directory.CreateDirectory( Path.Combine( directory, "media" ) );
			try
			{
				string path = Path.Combine( directory, "splash.png" );
				// A name that is free comes back unchanged. Once the file exists, " (1)" goes
				// before the extension.
				Assert.Equal( path, FileUtils.CreateUniqueFilename( path ) );
				File.WriteAllText( path, "" );
				Assert.Equal( Path.Combine( directory, "splash (1).png" ), FileUtils.CreateUniqueFilename( path ) );
				Assert.Equal( Path.Combine( "media", "a b.png" ), FileUtils.RelativePathTo( directory, Path.Combine( directory, "media", "a b.png" ) ) );
				Assert.Equal( Path.Combine( "..", "x.png" ), FileUtils.RelativePathTo( Path.Combine( directory, "media" ), Path.Combine( directory, "x.png" ) ) );
			}
			finally
			{
				Directory.Delete( directory, true );
			}
		}

		[Fact]
		public void ShuffleIsAPermutationFixedBySeed()
		{
			// The values 1 to 127 each appear once, so the sorted result shows no value lost or
			// duplicated by the shuffle.
			byte[] first = new byte[127];
			byte[] second = new byte[127];
			for( int i = 0; i < 127; i++ )
				first[i] = second[i] = (byte)( i + 1 );
			// Equal seeds must give the same permutation.
			first.ShuffleInplace( new Random( 42 ) );
			second.ShuffleInplace( new Random( 42 ) );
			Assert.Equal( first, second );
			List<byte> sorted = new List<byte>( first );
			sorted.Sort();
			for( int i = 0; i < 127; i++ )
				Assert.Equal( (byte)( i + 1 ), sorted[i] );
		}
	}
}
