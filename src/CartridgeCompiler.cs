/*
 * Turns a cartridge into a compiled binary, either locally or by sending a built package to a
 * remote compile service, and reports failures in a message box with a false return instead of
 * throwing. Build records the output path first, so DeleteBuiltUnsafe can later remove that file's
 * directory. The online path runs the web call on a pool thread while a modal dialog blocks the
 * UI, and the two hand results over through captured locals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LorroRex.Urwigo.Wherigo;
using LorroRex.IO;
using System.Windows;
using LorroRex.Urwigo.Properties;
using System.ServiceModel;
using LorroRex.Urwigo.Wherigo.Actions;
using System.Threading;
using System.Windows.Threading;
using LorroRex.Urwigo.Localization;
using Groundspeak.Wherigo.ZonesLinker;

namespace LorroRex.Urwigo
{
	public class CartridgeCompiler
	{
		public bool CompileOnline { get; set; }
	
		public string Username { get; set; }
		
		public string Password { get; set; }
		
		private string m_binaryFilename;

		public string BinaryFilename
		{
			get { return m_binaryFilename; }
		}

		public bool Build( WigoCartridge cartridge, DeviceType deviceType, string binaryFilename, bool disableProtection )
		{
			m_binaryFilename = binaryFilename;
			if( !CompileOnline )
			{
				//	Offline

				string tempFile = null;
				try
				{
					// Compiles into a fresh compile-<guid> folder beside the cartridge, or under
					// the system temp path when the cartridge has no directory, so each build gets
					// its own folder.
					tempFile = Path.Combine( Directory.CreateDirectory( Path.Combine( cartridge.GetCartridgeDirectory() ?? Path.GetTempPath(), "compile-" + Guid.NewGuid().ToString("D") ) ).FullName, "cartridge.gwc" );
					cartridge.Compile( deviceType, tempFile, new CartridgeCompilationSettings { CompletionCode = Settings.Default.DefaultCompletitionCode, PlayerName = Settings.Default.DefaultPlayerName, DisableProtection = disableProtection } );
					File.Copy( tempFile, binaryFilename, true );
					return true;
				}
				catch( CartridgeBuildException ex )
				{
					// Build errors show only their message; any other exception below shows its
					// full ToString, stack trace included.
					MessageBox.Show( App.MainWindow, string.Format( MainWindowRes.CartridgeCompiler_CompileError, ex.Message ),  MainWindowRes.CartridgeCompiler_CompileErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error );
					return false;
				}
				catch( Exception ex )
				{
					MessageBox.Show( App.MainWindow, string.Format( MainWindowRes.CartridgeCompiler_CompileError, ex.ToString() ), MainWindowRes.CartridgeCompiler_CompileErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error );
					return false;
				}
				finally
				{
					if( tempFile != null )
					{
						try
						{
							// Removes the whole temporary folder and ignores failures, so cleanup
							// cannot change the build result.
							Directory.Delete( Path.GetDirectoryName( tempFile ), true );
						}
						catch( Exception ) { }
					}
				}
			}
			else
			{
				//	Online - build package and send to the server

				if( string.IsNullOrEmpty( Username ) )
				{
					MessageBox.Show( App.MainWindow, MainWindowRes.SetOnlineAccount, MainWindowRes.SetOnlineAccountTitle, MessageBoxButton.OK, MessageBoxImage.Error );
					return false;
				}

				using( MemoryStream ms = new MemoryStream() )
				{
					try
					{
						cartridge.BuildPackage( ms, disableProtection, false );
						OnlineCompileDialog dlg = new OnlineCompileDialog();
						dlg.Owner = App.MainWindow;

						Dispatcher uiDispatcher = Dispatcher.CurrentDispatcher;

						byte[] response = null;
						Exception error = null;
						bool ended = false;
						ThreadPool.QueueUserWorkItem( delegate( object state )
							{
								try
								{
									using( WherigoCom.CartridgeCompileSoapClient client = new WherigoCom.CartridgeCompileSoapClient( "CartridgeCompileSoap12" ) )
									{
										// Any device type other than symbian is sent as win32.
										response = client.CompileGWZFile( ms.ToArray(), deviceType == DeviceType.symbian ? WherigoCom.DeviceType.symbian : WherigoCom.DeviceType.win32, Username, Password );
									}
								}
								catch( Exception ex )
								{
									error = ex;
								}

								uiDispatcher.Invoke( new Action( delegate()
								{
									// ended is set once ShowDialog returns, so a worker that
									// finishes after the dialog was dismissed does not close it
									// again.
									if( !ended )
										dlg.DialogClose();
								} ) );
							} );

						bool? result = dlg.ShowDialog();
						ended = true;
						// Anything but a true dialog result abandons the build, and a late
						// response from the worker is ignored.
						if( result != true )
							return false;

						if( error != null )
							throw error;

						File.WriteAllBytes( binaryFilename, response );
						return true;
					}
					catch( Exception ex )
					{
						MessageBox.Show( App.MainWindow, string.Format( MainWindowRes.CartridgeCompiler_CompileError, ex.Message ), MainWindowRes.CartridgeCompiler_CompileErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error );
						return false;
					}
				}
			}
		}

		private static void SafeDelete( string filename )
		{
			try
			{
				File.Delete( filename );
			}
			catch( Exception ) { }
		}

		public void DeleteBuiltUnsafe()
		{
			// Deletes the directory holding the last built file, not only the file, and forgets
			// the path; does nothing if no build was recorded.
			if( m_binaryFilename != null )
			{
				try { Directory.Delete( Path.GetDirectoryName( m_binaryFilename ), true ); }
				catch { }
				m_binaryFilename = null;
			}
		}
	}
}
