// Part of the stand-in for Groundspeak's Wherigo zones linker: runs the exported cartridge Lua with the stand-in
// "Wherigo" module (Wherigo.lua) and collects what the cartridge declares for the .gwc header and media objects.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MoonSharp.Interpreter;

namespace ZonesLinker
{
	/// <summary>
	/// One media resource a ZMedia declares: its type (file extension) and the file name in the working directory.
	/// </summary>
	internal sealed class DeclaredResource
	{
		public string Type;
		public string Filename;
	}

	/// <summary>
	/// What an evaluated cartridge declares. Texts are the bytes Lua holds, one char per byte (see <see cref="ToLuaText"/>).
	/// </summary>
	internal sealed class CartridgeDeclaration
	{
		public string Id;
		public string Name;
		public string Description;
		public string Activity;
		public string StartingLocationDescription;
		public string Version;
		public string Author;
		public string Company;
		public string CreateDate;
		public double Latitude;
		public double Longitude;
		public double Altitude;
		public short SplashId = -1;
		public short IconId = -1;

		/// <summary>The media in the order the cartridge creates them; media i is object i + 1 of the .gwc.</summary>
		public readonly List<List<DeclaredResource>> Media = new List<List<DeclaredResource>>();

		/// <summary>
		/// Runs the cartridge's Lua source and returns what it declared.
		/// </summary>
		/// <exception cref="InvalidOperationException">The Lua fails or declares no ZCartridge.</exception>
		public static CartridgeDeclaration Evaluate(string luaSource, string playerName, string completionCode)
		{
			Script script = new Script(CoreModules.Preset_SoftSandbox);
			Table wherigo;
			using (Stream module = typeof(CartridgeDeclaration).Assembly.GetManifestResourceStream("ZonesLinker.Wherigo.lua"))
			using (StreamReader reader = new StreamReader(module))
			{
				wherigo = script.DoString(reader.ReadToEnd(), null, "Wherigo.lua").Table;
			}
			Table player = wherigo.Get("Player").Table;
			player["Name"] = ToLuaText(playerName);
			player["CompletionCode"] = ToLuaText(completionCode);
			script.Globals["require"] = DynValue.NewCallback((context, args) =>
			{
				string name = args.AsType(0, "require", DataType.String).String;
				if (name == "Wherigo")
				{
					// The engine's module sets its global, as Lua 5.1's module() does.
					script.Globals["Wherigo"] = wherigo;
					return DynValue.NewTable(wherigo);
				}
				DynValue module = script.Globals.Get(name);
				if (module.Type != DataType.Table)
					throw new ScriptRuntimeException("module '" + name + "' not found");
				return module;
			});

			try
			{
				// Lua sees the bytes of the source file, as the players' Lua 5.1 does.
				script.DoString(ToLuaText(luaSource), null, "_cartridge.lua");
			}
			catch (InterpreterException ex)
			{
				throw new InvalidOperationException("The cartridge's Lua failed: " + (ex.DecoratedMessage ?? ex.Message), ex);
			}

			DynValue cartridge = wherigo.Get("_Cartridge");
			if (cartridge.Type != DataType.Table)
				throw new InvalidOperationException("The cartridge's Lua declares no Wherigo.ZCartridge().");
			return Read(cartridge.Table, wherigo.Get("_Media").Table);
		}

		private static CartridgeDeclaration Read(Table cartridge, Table media)
		{
			CartridgeDeclaration result = new CartridgeDeclaration();
			result.Id = GetText(cartridge, "Id");
			result.Name = GetText(cartridge, "Name");
			result.Description = GetText(cartridge, "Description");
			result.Activity = GetText(cartridge, "Activity");
			result.StartingLocationDescription = GetText(cartridge, "StartingLocationDescription");
			result.Version = GetText(cartridge, "Version");
			result.Author = GetText(cartridge, "Author");
			result.Company = GetText(cartridge, "Company");
			result.CreateDate = GetText(cartridge, "CreateDate");

			DynValue start = cartridge.Get("StartingLocation");
			if (start.Type == DataType.Table)
			{
				result.Latitude = GetNumber(start.Table.Get("latitude"));
				result.Longitude = GetNumber(start.Table.Get("longitude"));
				result.Altitude = GetNumber(start.Table.Get("altitude"));
			}
			else
			{
				result.Latitude = result.Longitude = result.Altitude = 360;
			}

			DynValue splash = cartridge.Get("Media");
			DynValue icon = cartridge.Get("Icon");
			for (int i = 1; i <= media.Length; i++)
			{
				Table item = media.Get(i).Table;
				if (splash.Type == DataType.Table && splash.Table == item)
					result.SplashId = (short)i;
				if (icon.Type == DataType.Table && icon.Table == item)
					result.IconId = (short)i;

				List<DeclaredResource> resources = new List<DeclaredResource>();
				DynValue list = item.Get("Resources");
				if (list.Type == DataType.Table)
				{
					foreach (DynValue resource in list.Table.Values)
					{
						if (resource.Type != DataType.Table)
							continue;
						resources.Add(new DeclaredResource
						{
							Type = GetText(resource.Table, "Type"),
							Filename = GetText(resource.Table, "Filename"),
						});
					}
				}
				result.Media.Add(resources);
			}
			return result;
		}

		private static string GetText(Table table, string key)
		{
			DynValue value = table.Get(key);
			return value.Type == DataType.String || value.Type == DataType.Number ? value.CastToString() : "";
		}

		private static double GetNumber(DynValue value)
		{
			if (value.Type == DataType.Table)
				value = value.Table.Get("value");
			return value.CastToNumber() ?? 0;
		}

		/// <summary>
		/// Turns a .NET string into the byte string Lua holds: its UTF-8 bytes, one char per byte.
		/// </summary>
		public static string ToLuaText(string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
			char[] chars = new char[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
				chars[i] = (char)bytes[i];
			return new string(chars);
		}

		/// <summary>
		/// Turns a Lua byte string (one char per byte) back into its bytes.
		/// </summary>
		public static byte[] ToBytes(string luaText)
		{
			byte[] bytes = new byte[luaText.Length];
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] = unchecked((byte)luaText[i]);
			return bytes;
		}
	}
}
