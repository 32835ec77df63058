using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Urwigo.Tests
{
	/// <summary>
	/// Every strongly typed resource class of src/ (a class that builds a ResourceManager) has its .resx beside it,
	/// embedded under the base name it asks for, holding every key it reads; and every Class.Member that the code
	/// and the XAML read from such a class is one of its members.
	/// </summary>
	public class ResourceKeysTests
	{
		[Fact]
		public void EveryKeyReadExistsInItsEmbeddedResx()
		{
			string src = FindSrc();
			string project = File.ReadAllText( Path.Combine( src, "Urwigo.csproj" ) );
			var members = new Dictionary<string, HashSet<string>>();
			var missing = new List<string>();

			foreach( string file in Directory.GetFiles( src, "*.cs", SearchOption.AllDirectories ) )
			{
				string code = File.ReadAllText( file );
				// Group 1 is the base name the ResourceManager asks for, group 2 the class that
				// owns it.
				Match manager = Regex.Match( code, @"new global::System\.Resources\.ResourceManager\(""([\w.]+)"", typeof\((\w+)\)" );
				if( !manager.Success )
					continue;
				// Both Foo.cs and Foo.Designer.cs map to Foo.resx beside them.
				string resx = Regex.Replace( file, @"(\.Designer)?\.cs$", ".resx" );
				string relative = Path.GetRelativePath( src, resx ).Replace( '\\', '/' );
				// The LogicalName must be the base name plus ".resources", or the ResourceManager
				// finds nothing at run time.
				if( !File.Exists( resx ) || !project.Contains( $"\"{relative}\" LogicalName=\"{manager.Groups[1].Value}.resources\"" ) )
					missing.Add( relative + " embedded as " + manager.Groups[1].Value );
				else
				{
					var keys = XDocument.Load( resx ).Root.Elements( "data" ).Select( d => (string)d.Attribute( "name" ) ).ToHashSet();
					missing.AddRange( Regex.Matches( code, @"GetString\(""([^""]+)""" ).Select( m => m.Groups[1].Value ).Where( k => !keys.Contains( k ) ).Select( k => relative + ": " + k ) );
				}
				// Members are the public static properties of the class.
				members[manager.Groups[2].Value] = Regex.Matches( code, @"public static [\w.:]+ (\w+) \{" ).Select( m => m.Groups[1].Value ).ToHashSet();
			}

			// Callers write Localization.Class.Key, prefix:Class.Key (XAML x:Static) or, where no window class or
			// namespace shares the class name, Class.Key.
			string[] files = Directory.GetFiles( src, "*.*", SearchOption.AllDirectories ).Where( f => (f.EndsWith( ".cs" ) || f.EndsWith( ".xaml" )) && !f.Contains( "Designer" ) ).ToArray();
			// A name also used as a partial class or a namespace end could mean that type, so a
			// bare Class.Key is checked only for the other names.
			var shared = files.SelectMany( f => Regex.Matches( File.ReadAllText( f ), @"(?:partial class |namespace [\w.]+\.)(\w+)" ) ).Select( m => m.Groups[1].Value ).ToHashSet();
			// The lookbehind keeps the bare form from matching inside a longer name or after a dot
			// or prefix, which the first alternative covers.
			var use = new Regex( @"(?:Localization\.|\w:)(" + string.Join( "|", members.Keys ) + @")\.(\w+)|(?<![\w.:])(" + string.Join( "|", members.Keys.Where( k => !shared.Contains( k ) ) ) + @")\.(\w+)" );
			foreach( string file in files )
				foreach( Match m in use.Matches( File.ReadAllText( file ) ) )
				{
					// Group 1 holds the class when the prefixed form matched, group 3 when the
					// bare form did.
					int g = m.Groups[1].Success ? 1 : 3;
					if( !members[m.Groups[g].Value].Contains( m.Groups[g + 1].Value ) )
						missing.Add( Path.GetFileName( file ) + ": " + m.Value );
				}

			// Guards against the regex finding no classes and the test passing with nothing
			// checked.
			Assert.True( members.Count >= 10, "resource classes found: " + members.Count );
			Assert.Empty( missing );
		}

		static string FindSrc()
		{
			// Walks up from the output directory to the folder that holds src/Urwigo.csproj.
			for( var dir = new DirectoryInfo( AppContext.BaseDirectory ); dir != null; dir = dir.Parent )
				if( File.Exists( Path.Combine( dir.FullName, "src", "Urwigo.csproj" ) ) )
					return Path.Combine( dir.FullName, "src" );
			throw new DirectoryNotFoundException( "src/Urwigo.csproj" );
		}
	}
}
