using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LorroRex.IO
{
	/// <summary>
	/// Helpers for file names and paths.
	/// </summary>
	public static class FileUtils
	{
		[DllImport( "kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true )]
		private static extern int GetShortPathNameW( string longPath, StringBuilder shortPath, int bufferSize );

		/// <summary>
		/// Returns the short (8.3) form of a path on Windows, or the path unchanged where there is none.
		/// </summary>
		public static string GetShortPathName( string path )
		{
			if( Environment.OSVersion.Platform != PlatformID.Win32NT )
				return path;
			try
			{
				StringBuilder buffer = new StringBuilder( 1024 );
				int length = GetShortPathNameW( path, buffer, buffer.Capacity );
				return length > 0 && length < buffer.Capacity ? buffer.ToString() : path;
			}
			catch( DllNotFoundException )
			{
				return path;
			}
			catch( EntryPointNotFoundException )
			{
				return path;
			}
		}

		/// <summary>
		/// Returns a path that does not exist yet: the given one, or the given one with a counter before its extension.
		/// </summary>
		public static string CreateUniqueFilename( string path )
		{
			if( !File.Exists( path ) && !Directory.Exists( path ) )
				return path;
			string directory = Path.GetDirectoryName( path ) ?? string.Empty;
			string name = Path.GetFileNameWithoutExtension( path );
			string extension = Path.GetExtension( path );
			for( int counter = 1; ; counter++ )
			{
				string candidate = Path.Combine( directory, name + " (" + counter + ")" + extension );
				if( !File.Exists( candidate ) && !Directory.Exists( candidate ) )
					return candidate;
			}
		}

		/// <summary>
		/// Returns the path of <paramref name="toPath"/> relative to the directory <paramref name="fromDirectory"/>.
		/// </summary>
		public static string RelativePathTo( string fromDirectory, string toPath )
		{
			string from = Path.GetFullPath( fromDirectory );
			if( !from.EndsWith( Path.DirectorySeparatorChar.ToString() ) && !from.EndsWith( Path.AltDirectorySeparatorChar.ToString() ) )
				from += Path.DirectorySeparatorChar;
			Uri fromUri = new Uri( from );
			Uri toUri = new Uri( Path.GetFullPath( toPath ) );
			if( fromUri.Scheme != toUri.Scheme )
				return toPath;
			string relative = Uri.UnescapeDataString( fromUri.MakeRelativeUri( toUri ).ToString() );
			return relative.Replace( '/', Path.DirectorySeparatorChar );
		}
	}
}
