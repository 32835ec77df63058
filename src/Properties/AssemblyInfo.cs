using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;

// The project sets GenerateAssemblyInfo to false: these attributes are the program's own.
[assembly: AssemblyTitle("Urwigo")]
[assembly: AssemblyDescription("Wherigo cartridge editor")]
[assembly: AssemblyProduct("Urwigo")]
[assembly: AssemblyCopyright("Copyright © LorroRex")]
[assembly: ComVisible(false)]

// Generic.xaml (the default styles of the program's own controls) lies in this assembly; there are no
// theme-specific dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

// Shown by the About dialog and written into each exported cartridge (Assembly.GetEntryAssembly().GetName().Version).
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
