// Stand-in for the Wherigo emulator window (Player.frmMain), written from its caller CartridgePlayer: a plain window
// that shows the compiled cartridge (.gwc) found in the folder it is given, and raises EmulateClosed when it closes.
// It plays nothing.

using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Player
{
	/// <summary>
	/// The emulator window: shows the .gwc file name and the cartridge name and object count from its header.
	/// </summary>
	public class frmMain : Form
	{
		/// <summary>
		/// Raised when the window has closed.
		/// </summary>
		public event EventHandler EmulateClosed;

		/// <summary>
		/// Opens the .gwc in <paramref name="cartridgeFolder"/> (cartridge.gwc, or the first .gwc there).
		/// </summary>
		/// <exception cref="FileNotFoundException">The folder holds no .gwc.</exception>
		/// <exception cref="InvalidDataException">The file is no .gwc.</exception>
		public frmMain(string cartridgeFolder)
		{
			string file = Path.Combine(cartridgeFolder, "cartridge.gwc");
			if (!File.Exists(file))
			{
				string[] files = Directory.GetFiles(cartridgeFolder, "*.gwc");
				if (files.Length == 0)
					throw new FileNotFoundException("No .gwc in " + cartridgeFolder);
				file = files[0];
			}

			string name;
			int objectCount;
			ReadHeader(file, out name, out objectCount);

			Text = "Wherigo emulator - " + name;
			Width = 420;
			Height = 160;
			Controls.Add(new Label
			{
				Dock = DockStyle.Fill,
				Padding = new Padding(12),
				Text = "File: " + Path.GetFileName(file) + Environment.NewLine
					+ "Cartridge: " + name + Environment.NewLine
					+ "Objects: " + objectCount,
			});
		}

		/// <summary>
		/// Raises <see cref="EmulateClosed"/>.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			EmulateClosed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Reads the cartridge name and object count from a .gwc (little-endian): signature 02 0A "CART" 00,
		/// ushort count, count x (ushort id, int address), int header length, then the header up to the name.
		/// </summary>
		private static void ReadHeader(string file, out string name, out int objectCount)
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
			{
				byte[] signature = reader.ReadBytes(7);
				if (signature.Length != 7 || signature[0] != 2 || signature[1] != 10
					|| Encoding.ASCII.GetString(signature, 2, 5) != "CART\0")
					throw new InvalidDataException(file + " is no .gwc.");
				objectCount = reader.ReadUInt16();
				reader.ReadBytes(objectCount * 6 + 4);
				reader.ReadBytes(3 * 8 + 4 + 2 + 2);	// latitude, longitude, altitude, date, splash, icon
				ReadText(reader);						// activity
				ReadText(reader);						// player name
				reader.ReadInt32();						// player id
				name = ReadText(reader);
			}
		}

		private static string ReadText(BinaryReader reader)
		{
			MemoryStream bytes = new MemoryStream();
			byte b;
			while ((b = reader.ReadByte()) != 0)
				bytes.WriteByte(b);
			return Encoding.UTF8.GetString(bytes.ToArray());
		}
	}
}
