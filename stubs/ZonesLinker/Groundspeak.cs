// Stand-in for the enums of Groundspeak's Wherigo zones linker (Groundspeak.Wherigo.ZonesLinker), written from
// Urwigo's callers (WigoCartridge.Compile, CartridgeCompiler, CartridgePlayer, MainWindow.CompileCartridge).

namespace Groundspeak.Wherigo.ZonesLinker
{
	/// <summary>
	/// The player device a cartridge is compiled for; its name is written into the .gwc header as the recommended device.
	/// </summary>
	public enum DeviceType
	{
		/// <summary>The Windows player (Pocket PC and the desktop emulator).</summary>
		win32,

		/// <summary>The Symbian player.</summary>
		symbian,
	}

	/// <summary>
	/// The version of the Wherigo engine the cartridge is compiled for.
	/// </summary>
	public enum EngineVersion
	{
		/// <summary>Engine 0.9, the one Urwigo compiles for.</summary>
		VER09,
	}
}
