// Stand-in for Groundspeak's Wherigo zones linker in the variant Urwigo calls (ZonesLinker.UrwigoZonesLinker,
// CreateZonesFile2), written from its callers: it evaluates the exported cartridge Lua, reads the media from the
// working directory and writes the compiled cartridge (.gwc).

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Groundspeak.Wherigo.ZonesLinker;

namespace ZonesLinker
{
	/// <summary>
	/// Compiles an exported cartridge (Lua source plus the media files beside it) into a .gwc file.
	/// </summary>
	public class UrwigoZonesLinker
	{
		private static readonly byte[] m_signature = { 0x02, 0x0A, (byte)'C', (byte)'A', (byte)'R', (byte)'T', 0x00 };
		private static readonly DateTime m_dateOrigin = new DateTime(2004, 2, 10, 1, 0, 0);

		/// <summary>
		/// Evaluates <paramref name="luaSource"/>, reads the media it declares from <paramref name="workingDirectory"/>
		/// and writes the .gwc to <paramref name="outputFile"/>: signature, object table, header, the Lua chunk as
		/// object 0 and each ZMedia (in creation order, its first resource) as the objects that follow.
		/// A null <paramref name="cartridgeGuid"/> takes the Id the cartridge declares.
		/// </summary>
		/// <exception cref="InvalidOperationException">The Lua fails or declares no cartridge.</exception>
		/// <exception cref="InvalidDataException">A media resource has a type a .gwc cannot hold.</exception>
		public void CreateZonesFile2(string luaSource, string workingDirectory, string outputFile, string cartridgeGuid,
			string playerName, long playerId, string completionCode, DeviceType device, EngineVersion version)
		{
			CartridgeDeclaration cartridge = CartridgeDeclaration.Evaluate(luaSource, playerName, completionCode);

			List<byte[]> objects = new List<byte[]>();
			objects.Add(WriteLuaObject(Encoding.UTF8.GetBytes(luaSource)));
			foreach (List<DeclaredResource> resources in cartridge.Media)
				objects.Add(WriteMediaObject(resources, workingDirectory));

			byte[] header = WriteHeader(cartridge, cartridgeGuid, playerName, playerId, completionCode, device);

			using (BinaryWriter output = new BinaryWriter(File.Create(outputFile)))
			{
				output.Write(m_signature);
				output.Write((ushort)objects.Count);
				int address = m_signature.Length + 2 + objects.Count * 6 + 4 + header.Length;
				for (int i = 0; i < objects.Count; i++)
				{
					output.Write((ushort)i);
					output.Write(address);
					address += objects[i].Length;
				}
				output.Write(header.Length);
				output.Write(header);
				foreach (byte[] obj in objects)
					output.Write(obj);
			}
		}

		private static byte[] WriteHeader(CartridgeDeclaration cartridge, string guid, string playerName, long playerId,
			string completionCode, DeviceType device)
		{
			using (MemoryStream stream = new MemoryStream())
			using (BinaryWriter header = new BinaryWriter(stream))
			{
				header.Write(cartridge.Latitude);
				header.Write(cartridge.Longitude);
				header.Write(cartridge.Altitude);
				header.Write((int)(GetCreationDate(cartridge.CreateDate) - m_dateOrigin).TotalSeconds);
				header.Write(cartridge.SplashId);
				header.Write(cartridge.IconId);
				WriteText(header, cartridge.Activity);
				WriteText(header, CartridgeDeclaration.ToLuaText(playerName));
				header.Write((int)playerId);
				WriteText(header, cartridge.Name);
				WriteText(header, guid != null ? CartridgeDeclaration.ToLuaText(guid) : cartridge.Id);
				WriteText(header, cartridge.Description);
				WriteText(header, cartridge.StartingLocationDescription);
				WriteText(header, cartridge.Version);
				WriteText(header, cartridge.Author);
				WriteText(header, cartridge.Company);
				WriteText(header, CartridgeDeclaration.ToLuaText(device.ToString()));
				byte[] code = CartridgeDeclaration.ToBytes(CartridgeDeclaration.ToLuaText(completionCode));
				header.Write(code.Length + 1);
				header.Write(code);
				header.Write((byte)0);
				header.Flush();
				return stream.ToArray();
			}
		}

		private static void WriteText(BinaryWriter writer, string luaText)
		{
			writer.Write(CartridgeDeclaration.ToBytes(luaText));
			writer.Write((byte)0);
		}

		/// <summary>
		/// The cartridge's CreateDate as the editor wrote it (general format of its culture); now if it cannot be read.
		/// </summary>
		private static DateTime GetCreationDate(string text)
		{
			DateTime date;
			if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
				|| DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				return date;
			return DateTime.Now;
		}

		private static byte[] WriteLuaObject(byte[] chunk)
		{
			byte[] result = new byte[4 + chunk.Length];
			WriteInt32(chunk.Length, result, 0);
			Buffer.BlockCopy(chunk, 0, result, 4, chunk.Length);
			return result;
		}

		/// <summary>
		/// A media object: byte 1, int type, int length and the file's bytes; a media without resources is a single byte 0.
		/// </summary>
		private static byte[] WriteMediaObject(List<DeclaredResource> resources, string workingDirectory)
		{
			if (resources.Count == 0)
				return new byte[] { 0 };
			DeclaredResource resource = resources[0];
			int type = GetMediaType(resource.Type, resource.Filename);
			string file = Path.Combine(workingDirectory, resource.Filename);
			if (!File.Exists(file))
				throw new FileNotFoundException("The media file " + resource.Filename + " is missing.", file);
			byte[] data = File.ReadAllBytes(file);
			byte[] result = new byte[9 + data.Length];
			result[0] = 1;
			WriteInt32(type, result, 1);
			WriteInt32(data.Length, result, 5);
			Buffer.BlockCopy(data, 0, result, 9, data.Length);
			return result;
		}

		private static int GetMediaType(string type, string filename)
		{
			switch (type.ToLowerInvariant())
			{
				case "bmp": return 1;
				case "png": return 2;
				case "jpg":
				case "jpeg": return 3;
				case "gif": return 4;
				case "wav": return 17;
				case "mp3": return 18;
				case "fdl": return 19;
				case "txt": return 49;
				default: throw new InvalidDataException("Media type '" + type + "' of " + filename + " cannot go into a .gwc.");
			}
		}

		private static void WriteInt32(int value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)value;
			buffer[offset + 1] = (byte)(value >> 8);
			buffer[offset + 2] = (byte)(value >> 16);
			buffer[offset + 3] = (byte)(value >> 24);
		}
	}
}
