/*
 * Runs a cartridge in the desktop emulator: Open compiles a win32 build into a private run-<guid>
 * folder, then shows the emulator form pointed at that folder's short path. Close shuts the form
 * and deletes the folder, and it is also called when the emulator closes itself.
 */
using System;
using Player;
using LorroRex.Urwigo.Wherigo;
using System.IO;
using LorroRex.IO;
using System.Windows;
using LorroRex.Urwigo.Properties;
using LorroRex.Urwigo.Wherigo.Actions;
using System.Windows.Threading;
using Groundspeak.Wherigo.ZonesLinker;

namespace LorroRex.Urwigo
{
	public class CartridgePlayer : CartridgeCompiler
	{
		private frmMain m_form;
		private bool m_closing;

		public bool IsOpen
		{
			get { return m_form != null; }
		}

		public bool Open( WigoCartridge cartridge )
		{
			string binaryFilename = Path.Combine( Directory.CreateDirectory( Path.Combine( cartridge.GetCartridgeDirectory() ?? Path.GetTempPath(), "run-" + Guid.NewGuid().ToString("D") ) ).FullName, "cartridge.gwc" );
			// Protection is disabled unless the RunEmulatorProtection setting is on; on failure
			// Close still removes the run folder, because Build has already recorded its path.
			if( !Build( cartridge, DeviceType.win32, binaryFilename, !Settings.Default.RunEmulatorProtection ) )
			{
				Close();
				return false;
			}
		

			try
			{
				m_form = new frmMain( FileUtils.GetShortPathName( Path.GetDirectoryName( binaryFilename ) ) );
				m_form.EmulateClosed += OnPlayerClosed;
				m_form.Show();
				return true;
			}
			catch
			{
				Close();
				MessageBox.Show( App.MainWindow, MainWindowRes.CartridgePlayer_PlayerError, MainWindowRes.CartridgePlayer_PlayerErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error );
				return false;
			}
		}

		private void OnPlayerClosed( object sender, EventArgs e )
		{
			// Closing the form from Close can raise EmulateClosed again, and this flag stops that
			// re-entry.
			if( m_closing )
				return;

			Close();
		}

		public void Close()
		{
			if( m_form != null )
			{
				m_closing = true;
				try
				{
					m_form.Close();
					m_form = null;
				}
				finally
				{
					m_closing = false;
				}
			}

			DeleteBuiltUnsafe();
		}

		public void BringForward()
		{
			if( m_form != null )
				m_form.Focus();
		}
	}
}
