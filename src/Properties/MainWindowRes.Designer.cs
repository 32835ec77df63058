namespace LorroRex.Urwigo.Properties {
    /// <summary>
    ///   Message-box texts, file-dialog titles and filters and command texts of the main window.
    /// </summary>
    // Strongly typed resource class in the form StronglyTypedResourceBuilder writes; its texts are in MainWindowRes.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MainWindowRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MainWindowRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroRex.Urwigo.Properties.MainWindowRes", typeof(MainWindowRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cartridge could not be compiled:.
        /// </summary>
        public static string CartridgeCompiler_CompileError {
            get {
                return ResourceManager.GetString("CartridgeCompiler_CompileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compile Error.
        /// </summary>
        public static string CartridgeCompiler_CompileErrorTitle {
            get {
                return ResourceManager.GetString("CartridgeCompiler_CompileErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Wherigo emulator could not be started.
        /// </summary>
        public static string CartridgePlayer_PlayerError {
            get {
                return ResourceManager.GetString("CartridgePlayer_PlayerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Emulator Error.
        /// </summary>
        public static string CartridgePlayer_PlayerErrorTitle {
            get {
                return ResourceManager.GetString("CartridgePlayer_PlayerErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set your Wherigo.com user name and password in the settings to compile online.
        /// </summary>
        public static string SetOnlineAccount {
            get {
                return ResourceManager.GetString("SetOnlineAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wherigo.com Account.
        /// </summary>
        public static string SetOnlineAccountTitle {
            get {
                return ResourceManager.GetString("SetOnlineAccountTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cartridge package could not be built:.
        /// </summary>
        public static string _BuildCartridgeError {
            get {
                return ResourceManager.GetString("_BuildCartridgeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build Error.
        /// </summary>
        public static string _BuildCartridgeErrorTitle {
            get {
                return ResourceManager.GetString("_BuildCartridgeErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cartridge package (*.gwz)|*.gwz.
        /// </summary>
        public static string _BuildCartridgeFilter {
            get {
                return ResourceManager.GetString("_BuildCartridgeFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build Cartridge Package.
        /// </summary>
        public static string _BuildCartridgeTitle {
            get {
                return ResourceManager.GetString("_BuildCartridgeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compiled cartridge (*.gwc)|*.gwc.
        /// </summary>
        public static string _CompileCartridgeFilter {
            get {
                return ResourceManager.GetString("_CompileCartridgeFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compile Cartridge.
        /// </summary>
        public static string _CompileCartridgeTitle {
            get {
                return ResourceManager.GetString("_CompileCartridgeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some media files could not be copied into the project folder.
        /// </summary>
        public static string _CopyError {
            get {
                return ResourceManager.GetString("_CopyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy Error.
        /// </summary>
        public static string _CopyErrorTitle {
            get {
                return ResourceManager.GetString("_CopyErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string _Delete {
            get {
                return ResourceManager.GetString("_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project must be saved first. Save it now?.
        /// </summary>
        public static string _EnsureSaved {
            get {
                return ResourceManager.GetString("_EnsureSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Project.
        /// </summary>
        public static string _EnsureSavedTitle {
            get {
                return ResourceManager.GetString("_EnsureSavedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file could not be copied:.
        /// </summary>
        public static string _FileCopyError {
            get {
                return ResourceManager.GetString("_FileCopyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy Error.
        /// </summary>
        public static string _FileCopyErrorTitle {
            get {
                return ResourceManager.GetString("_FileCopyErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Wherigo Builder cartridge could not be imported.
        /// </summary>
        public static string _ImportBuilderCartridgeError {
            get {
                return ResourceManager.GetString("_ImportBuilderCartridgeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Wherigo Builder cartridge could not be imported.
        /// </summary>
        public static string _ImportBuilderCartridgeErrorDetailed {
            get {
                return ResourceManager.GetString("_ImportBuilderCartridgeErrorDetailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Error.
        /// </summary>
        public static string _ImportBuilderCartridgeErrorTitle {
            get {
                return ResourceManager.GetString("_ImportBuilderCartridgeErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wherigo Builder cartridge (*.lua)|*.lua|All files (*.*)|*.*.
        /// </summary>
        public static string _ImportBuilderCartridgeFilter {
            get {
                return ResourceManager.GetString("_ImportBuilderCartridgeFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Wherigo Builder Cartridge.
        /// </summary>
        public static string _ImportBuilderCartridgeTitle {
            get {
                return ResourceManager.GetString("_ImportBuilderCartridgeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project could not be opened.
        /// </summary>
        public static string _OpenProjectError {
            get {
                return ResourceManager.GetString("_OpenProjectError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Error.
        /// </summary>
        public static string _OpenProjectErrorTitle {
            get {
                return ResourceManager.GetString("_OpenProjectErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Urwigo project (*.urwigo)|*.urwigo.
        /// </summary>
        public static string _OpenProjectFilter {
            get {
                return ResourceManager.GetString("_OpenProjectFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Project.
        /// </summary>
        public static string _OpenProjectTitle {
            get {
                return ResourceManager.GetString("_OpenProjectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project has errors and cannot be run. See the error list.
        /// </summary>
        public static string _ProjectCannotRun {
            get {
                return ResourceManager.GetString("_ProjectCannotRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Errors.
        /// </summary>
        public static string _ProjectCannotRunTitle {
            get {
                return ResourceManager.GetString("_ProjectCannotRunTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redo.
        /// </summary>
        public static string _Redo {
            get {
                return ResourceManager.GetString("_Redo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save changes to the project?.
        /// </summary>
        public static string _SaveChanges {
            get {
                return ResourceManager.GetString("_SaveChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Changes.
        /// </summary>
        public static string _SaveChangesTitle {
            get {
                return ResourceManager.GetString("_SaveChangesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file has the extension "{0}", which is not the usual one. Save it anyway?.
        /// </summary>
        public static string _SaveExtension {
            get {
                return ResourceManager.GetString("_SaveExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Extension.
        /// </summary>
        public static string _SaveExtensionTitle {
            get {
                return ResourceManager.GetString("_SaveExtensionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy the media files into the project folder?.
        /// </summary>
        public static string _SaveMediaCopy {
            get {
                return ResourceManager.GetString("_SaveMediaCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy Media.
        /// </summary>
        public static string _SaveMediaCopyTitle {
            get {
                return ResourceManager.GetString("_SaveMediaCopyTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project could not be saved:.
        /// </summary>
        public static string _SaveProjectError {
            get {
                return ResourceManager.GetString("_SaveProjectError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Error.
        /// </summary>
        public static string _SaveProjectErrorTitle {
            get {
                return ResourceManager.GetString("_SaveProjectErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Urwigo project (*.urwigo)|*.urwigo.
        /// </summary>
        public static string _SaveProjectFilter {
            get {
                return ResourceManager.GetString("_SaveProjectFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Project.
        /// </summary>
        public static string _SaveProjectTitle {
            get {
                return ResourceManager.GetString("_SaveProjectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project file cannot be overwritten by a built cartridge. Choose another f....
        /// </summary>
        public static string _TryingOverwriteProject {
            get {
                return ResourceManager.GetString("_TryingOverwriteProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite Project.
        /// </summary>
        public static string _TryingOverwriteProjectTitle {
            get {
                return ResourceManager.GetString("_TryingOverwriteProjectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undo.
        /// </summary>
        public static string _Undo {
            get {
                return ResourceManager.GetString("_Undo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Author Directives.
        /// </summary>
        public static string _UserDirectivesTitle {
            get {
                return ResourceManager.GetString("_UserDirectivesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Author Functions.
        /// </summary>
        public static string _UserFunctionsTitle {
            get {
                return ResourceManager.GetString("_UserFunctionsTitle", resourceCulture);
            }
        }
    }
}
