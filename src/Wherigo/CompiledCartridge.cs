using System;
using System.Text;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo
{
	/// <summary>
	/// Result of packaging: the generated Lua chunk and the id given to the cartridge.
	/// </summary>
	public class WigoCartridgeLuaIntermediate
	{
		public LuaChunk Chunk { get; internal set; }

		public Guid Id { get; internal set; }
	}

	public class CartridgeCompilationSettings
	{
		/// <summary>
		/// Specify wether a code protection step should be applied
		/// </summary>
		public bool DisableProtection { get; set; }

		public bool UTF8Encoding { get; set; }

		public string PlayerName { get; set; }

		public string CompletionCode { get; set; }
	}
}
