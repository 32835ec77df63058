/*
 * Settings dialog that copies stored application settings into its own dependency properties and
 * password box when it is built, lets the window edit those copies, and writes them back only on
 * OK. OK copies every edited value into the stored settings, saves them, and closes the dialog
 * with a true result. Cancel closes it with a false result and writes nothing, so edits made in
 * the window are discarded. The language list is built in code and handed to the language selector
 * before the stored language name is assigned.
 */
using System.Collections.Generic;
using System.Windows;

namespace LorroRex.Urwigo
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow
    {
        /// <summary>
        /// The defaults here (null for text, false for flags) never reach the user, because the
        /// constructor overwrites every property from the stored settings.
        /// </summary>
        public static readonly DependencyProperty LanguageNameProperty = DependencyProperty.Register("LanguageName", typeof(string), typeof(SettingsWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty IdentifiersAsNamesProperty = DependencyProperty.Register("IdentifiersAsNames", typeof(bool), typeof(SettingsWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty RunEmulatorProtectionProperty = DependencyProperty.Register("RunEmulatorProtection", typeof(bool), typeof(SettingsWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty DefaultPlayerNameProperty = DependencyProperty.Register("DefaultPlayerName", typeof(string), typeof(SettingsWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty DefaultCompletionCodeProperty = DependencyProperty.Register("DefaultCompletionCode", typeof(string), typeof(SettingsWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty SaveOnBuildProperty = DependencyProperty.Register("SaveOnBuild", typeof(bool), typeof(SettingsWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty OnlineUsernameProperty = DependencyProperty.Register("OnlineUsername", typeof(string), typeof(SettingsWindow), new PropertyMetadata(null));

        public string LanguageName
        {
            get { return (string)GetValue(LanguageNameProperty); }
            set { SetValue(LanguageNameProperty, value); }
        }

        public bool IdentifiersAsNames
        {
            get { return (bool)GetValue(IdentifiersAsNamesProperty); }
            set { SetValue(IdentifiersAsNamesProperty, value); }
        }

        public bool RunEmulatorProtection
        {
            get { return (bool)GetValue(RunEmulatorProtectionProperty); }
            set { SetValue(RunEmulatorProtectionProperty, value); }
        }

        public string DefaultPlayerName
        {
            get { return (string)GetValue(DefaultPlayerNameProperty); }
            set { SetValue(DefaultPlayerNameProperty, value); }
        }

        public string DefaultCompletionCode
        {
            get { return (string)GetValue(DefaultCompletionCodeProperty); }
            set { SetValue(DefaultCompletionCodeProperty, value); }
        }

        public bool SaveOnBuild
        {
            get { return (bool)GetValue(SaveOnBuildProperty); }
            set { SetValue(SaveOnBuildProperty, value); }
        }

        public string OnlineUsername
        {
            get { return (string)GetValue(OnlineUsernameProperty); }
            set { SetValue(OnlineUsernameProperty, value); }
        }

        public SettingsWindow()
        {
            this.InitializeComponent();

            m_languages = new List<LanguageInfo>();
            // The Automatic entry uses the empty string as its culture name, so it is the entry
            // that matches when no specific language is stored.
            m_languages.Add(new LanguageInfo() { CultureName = "", Name = Localization.SettingsWindow.Automatic });
            m_languages.Add(new LanguageInfo() { CultureName = "en-US", Name = Localization.SettingsWindow.English });
            m_languages.Add(new LanguageInfo() { CultureName = "cs-CZ", Name = Localization.SettingsWindow.Czech });
            m_languages.Add(new LanguageInfo() { CultureName = "de-DE", Name = Localization.SettingsWindow.German });

            // The selector gets its items before LanguageName is set from settings, so the stored
            // name already has entries to match when it arrives.
            this.languages.ItemsSource = m_languages;
            // A null stored language becomes the empty string, which is the Automatic entry's
            // culture name.
            this.LanguageName = Properties.Settings.Default.Language ?? "";
            this.IdentifiersAsNames = Properties.Settings.Default.IdentifiersAsNames;
            this.RunEmulatorProtection = Properties.Settings.Default.RunEmulatorProtection;
            this.DefaultPlayerName = Properties.Settings.Default.DefaultPlayerName;
            this.DefaultCompletionCode = Properties.Settings.Default.DefaultCompletitionCode;
            this.SaveOnBuild = Properties.Settings.Default.SaveOnBuild;
            this.OnlineUsername = Properties.Settings.Default.OnlineUsername;
            // The password has no dependency property; it is written to and later read from the
            // password box directly.
            this.onlinePassword.Password = Properties.Settings.Default.OnlinePassword;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Runs before any property is read, so whatever it does to the focused field takes
            // effect before the values are copied out.
            App.UpdateFocusedElement();
            // The chained assignment stores the flag in the settings and also pushes it to the
            // main window in the same step.
            App.MainWindow.IdentifiersAsNames = Properties.Settings.Default.IdentifiersAsNames = IdentifiersAsNames;
            Properties.Settings.Default.SaveOnBuild = SaveOnBuild;
            Properties.Settings.Default.RunEmulatorProtection = RunEmulatorProtection;
            Properties.Settings.Default.DefaultPlayerName = DefaultPlayerName;
            Properties.Settings.Default.DefaultCompletitionCode = DefaultCompletionCode;
            Properties.Settings.Default.Language = this.LanguageName;
            Properties.Settings.Default.OnlineUsername = OnlineUsername;
            Properties.Settings.Default.OnlinePassword = this.onlinePassword.Password;

            // Without this call the new values would stay only in memory for the current run.
            Properties.Settings.Default.Save();

            // Setting DialogResult closes a window shown with ShowDialog, and the caller gets true
            // back.
            this.DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            // Only DialogResult is set; no stored setting is touched, so every edit is dropped.
            this.DialogResult = false;
        }

        /// <summary>
        /// Pairs a culture name with its display text for the language selector; an empty
        /// CultureName stands for automatic selection.
        /// </summary>
        public class LanguageInfo
        {
            public string CultureName { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Filled once in the constructor and used as the selector's item source.
        /// </summary>
        List<SettingsWindow.LanguageInfo> m_languages;
    }
}
