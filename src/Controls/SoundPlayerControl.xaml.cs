/*
 * Plays the sound file named by Filename when the control's play handler runs. The name is
 * resolved against the loaded cartridge, and the extension chooses how it is played. .wav files go
 * straight to the Windows PlaySound function. .fdl files are read as a MusicSheet, rendered to WAV
 * in memory and played through SoundPlayer.
 */
namespace LorroRex.Urwigo.Controls
{
    using System;
    using System.IO;
    using System.Media;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using LorroRex.Urwigo.Sound;

    public partial class SoundPlayerControl : UserControl
    {
        #region Constructor
        public SoundPlayerControl()
        {
            this.InitializeComponent();
        }

        #endregion



        #region Dependency Properties

        public static readonly DependencyProperty FilenameProperty =
            DependencyProperty.Register("Filename", typeof(string), typeof(SoundPlayerControl),
                new PropertyMetadata(null));
        #endregion

        #region Properties
        public string Filename
        {
            get { return (string)GetValue(FilenameProperty); }
            set { SetValue(FilenameProperty, value); }
        }
        #endregion

        /// <summary>
        /// Binding to the winmm PlaySound function; the flags argument is built from PlaySoundFlags
        /// values.
        /// </summary>
        [DllImport("winmm", EntryPoint = "PlaySound")]
        static extern int PlaySound(string szSound, IntPtr hModule, int flags);
        [Flags]
        enum PlaySoundFlags
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_MEMORY = 0x0004,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x00002000,
            SND_ALIAS = 0x00010000,
            SND_ALIAS_ID = 0x00110000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004,
        }
        #region Event Handler

        private void PlayClick(object sender, RoutedEventArgs e)
        {
            // With a null Filename a click does nothing. The extension is lowercased, so ".WAV"
            // also matches; any other extension plays nothing.
            if (this.Filename != null)
            {
                string extension = Path.GetExtension(this.Filename).ToLower();
                string filename = App.MainWindow.Cartridge.GetRelativeFilename(this.Filename);
                switch (extension)
                {
                    case ".wav":
                        // SND_ASYNC returns at once while the sound plays, and SND_FILENAME makes
                        // the first argument a file path. The return value is not checked.
                        PlaySound(filename, IntPtr.Zero, (int)( PlaySoundFlags.SND_ASYNC | PlaySoundFlags.SND_FILENAME));
                        break;
                    case ".fdl":
                        // Any exception while opening, parsing or rendering is swallowed, so a
                        // file that cannot be read simply plays nothing.
                        try
                        {
                            MusicSheet sheet;
                            using (Stream stream = File.OpenRead(filename))
                            {
                                sheet = MusicSheet.LoadBinary(stream);
                            }
                            using (MemoryStream mstream = new MemoryStream())
                            {
                                sheet.WriteWav(mstream);
                                // Rewinds after writing so SoundPlayer reads the WAV data from its
                                // start. Load reads it fully before Play, and the using block then
                                // disposes the stream.
                                mstream.Position = 0;
                                SoundPlayer player = new SoundPlayer(mstream);
                                player.Load();
                                player.Play();
                            }
                        }
                        catch
                        {
                        }
                        break;
                }
            }
        }
        #endregion

    }
}
