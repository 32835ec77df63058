namespace LorroRex.Urwigo.Localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SettingsWindow {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SettingsWindow() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroRex.Urwigo.Localization.SettingsWindow", typeof(SettingsWindow).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Automatic {
            get {
                return ResourceManager.GetString("Automatic", resourceCulture);
            }
        }
        
        public static string Build {
            get {
                return ResourceManager.GetString("Build", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Czech {
            get {
                return ResourceManager.GetString("Czech", resourceCulture);
            }
        }
        
        public static string DefaultCompletionCode {
            get {
                return ResourceManager.GetString("DefaultCompletionCode", resourceCulture);
            }
        }
        
        public static string DefaultCompletionCode_Description {
            get {
                return ResourceManager.GetString("DefaultCompletionCode_Description", resourceCulture);
            }
        }
        
        public static string DefaultPlayerName {
            get {
                return ResourceManager.GetString("DefaultPlayerName", resourceCulture);
            }
        }
        
        public static string DefaultPlayerName_Description {
            get {
                return ResourceManager.GetString("DefaultPlayerName_Description", resourceCulture);
            }
        }
        
        public static string English {
            get {
                return ResourceManager.GetString("English", resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string German {
            get {
                return ResourceManager.GetString("German", resourceCulture);
            }
        }
        
        public static string IdentifiersAsNames {
            get {
                return ResourceManager.GetString("IdentifiersAsNames", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static string LanguageChange {
            get {
                return ResourceManager.GetString("LanguageChange", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string OnlinePassword {
            get {
                return ResourceManager.GetString("OnlinePassword", resourceCulture);
            }
        }
        
        public static string OnlinePassword_Description {
            get {
                return ResourceManager.GetString("OnlinePassword_Description", resourceCulture);
            }
        }
        
        public static string OnlineUsername {
            get {
                return ResourceManager.GetString("OnlineUsername", resourceCulture);
            }
        }
        
        public static string OnlineUsername_Description {
            get {
                return ResourceManager.GetString("OnlineUsername_Description", resourceCulture);
            }
        }
        
        public static string RunEmulatorProtection {
            get {
                return ResourceManager.GetString("RunEmulatorProtection", resourceCulture);
            }
        }
        
        public static string RunEmulatorProtection_Description {
            get {
                return ResourceManager.GetString("RunEmulatorProtection_Description", resourceCulture);
            }
        }
        
        public static string SaveOnBuild {
            get {
                return ResourceManager.GetString("SaveOnBuild", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
    }
}
