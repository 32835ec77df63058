/*
 * Holds per-user application settings for map defaults, recent files, language, naming and build
 * options, player defaults and online credentials, all reached through one shared Default
 * instance. Each property reads and writes the ApplicationSettingsBase indexer under a key equal
 * to its own name and casts the stored object back to the declared type. The DefaultSettingValue
 * attributes supply the value returned before anything is stored. Only OnlinePassword transforms
 * its value: it encrypts on write and decrypts on read with Windows data protection scoped to the
 * current user. As with any ApplicationSettingsBase, assignments stay in memory until Save is
 * called.
 */
namespace LorroRex.Urwigo.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Created once when the class is initialized. Synchronized wraps it so the indexer can be
        /// used from several threads, and the cast back to Settings keeps the typed properties
        /// reachable.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Every caller shares this one instance, so a value set through it is seen everywhere in
        /// the process.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public double DefaultMapsZoom {
            get {
                // The key string must match a declared setting name, or the indexer throws. The
                // unboxing cast requires the stored object to be a double.
                return ((double)(this["DefaultMapsZoom"]));
            }
            set {
                this["DefaultMapsZoom"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("hybrid")]
        public string DefaultMapTypeId {
            get {
                return ((string)(this["DefaultMapTypeId"]));
            }
            set {
                this["DefaultMapTypeId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MRUCollection MostRecentFiles {
            get {
                return ((MRUCollection)(this["MostRecentFiles"]));
            }
            set {
                this["MostRecentFiles"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFirstRun {
            get {
                return ((bool)(this["IsFirstRun"]));
            }
            set {
                this["IsFirstRun"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Language {
            get {
                return ((string)(this["Language"]));
            }
            set {
                this["Language"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IdentifiersAsNames {
            get {
                return ((bool)(this["IdentifiersAsNames"]));
            }
            set {
                this["IdentifiersAsNames"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RunEmulatorProtection {
            get {
                return ((bool)(this["RunEmulatorProtection"]));
            }
            set {
                this["RunEmulatorProtection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Mr. Smith")]
        public string DefaultPlayerName {
            get {
                return ((string)(this["DefaultPlayerName"]));
            }
            set {
                this["DefaultPlayerName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123456789012345")]
        public string DefaultCompletitionCode {
            get {
                return ((string)(this["DefaultCompletitionCode"]));
            }
            set {
                this["DefaultCompletitionCode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveOnBuild {
            get {
                return ((bool)(this["SaveOnBuild"]));
            }
            set {
                this["SaveOnBuild"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OnlineUsername {
            get {
                return ((string)(this["OnlineUsername"]));
            }
            set {
                this["OnlineUsername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OnlinePassword {
            get {
                // Raw stored text: base64 of the protected bytes when written through the setter
                // below, otherwise whatever string was stored.
                string value = ((string)(this["OnlinePassword"]));
                try {
                    // A null or empty value is returned as is, without decoding. Anything else
                    // goes through the setter's steps in reverse: base64 to bytes, Unprotect with
                    // no extra entropy under the current user's key, then UTF-8 back to text.
                    return string.IsNullOrEmpty(value) ? value : global::System.Text.Encoding.UTF8.GetString(global::System.Security.Cryptography.ProtectedData.Unprotect(global::System.Convert.FromBase64String(value), null, global::System.Security.Cryptography.DataProtectionScope.CurrentUser));
                }
                catch (global::System.Exception e) when (e is global::System.FormatException || e is global::System.Security.Cryptography.CryptographicException) {
                    // Text that is not valid base64 raises FormatException, and bytes that fail to
                    // decrypt raise CryptographicException. Both cases return the stored string
                    // unchanged, while any other exception propagates.
                    return value; // saved in clear text by an earlier version
                }
            }
            set {
                // Null or empty is stored as is, so the getter's empty check passes it straight
                // back. Anything else is UTF-8 encoded, protected for the current user with no
                // extra entropy, and stored as base64; a ten-character ASCII password, for
                // example, becomes ten bytes before protection.
                this["OnlinePassword"] = string.IsNullOrEmpty(value) ? value : global::System.Convert.ToBase64String(global::System.Security.Cryptography.ProtectedData.Protect(global::System.Text.Encoding.UTF8.GetBytes(value), null, global::System.Security.Cryptography.DataProtectionScope.CurrentUser));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CompileOnline {
            get {
                return ((bool)(this["CompileOnline"]));
            }
            set {
                this["CompileOnline"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0,-35")]
        public global::System.Windows.Point DefaultMapsCenter {
            get {
                // The settings infrastructure converts the attribute's text to a Point, and the
                // getter unboxes it, so any stored value must be a Point.
                return ((global::System.Windows.Point)(this["DefaultMapsCenter"]));
            }
            set {
                this["DefaultMapsCenter"] = value;
            }
        }
    }
}
