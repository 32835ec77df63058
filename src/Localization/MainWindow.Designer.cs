namespace LorroRex.Urwigo.Localization {
    using System;
    
    
    /// <summary>
    ///   Třída prostředku pro vyhledávání lokalizovaných řetězců apod.
    /// </summary>
    // Generováno třídou StronglyTypedResourceBuilder
    // prostřednictvím nástroje ResGen nebo Visual Studia.
    // Abyste mohli přidávat nebo odebírat názvy členů, upravte soubor .ResX a pak 
    // spusťte ResGen s příkazem /str nebo znovu vytvořte projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class MainWindow {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MainWindow() {
        }
        
        /// <summary>
        ///   Vrací členěné statické ResourceManager instance, která používá tuto třídu.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroRex.Urwigo.Localization.MainWindow", typeof(MainWindow).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepisuje vlastnost CurrentUICulture aktuálního vlákna pro všechna přístupná v tomto
        ///   vlákně se překládá vyhledávání prostředků pomocí třídy překladu této třídy.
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
        ///   Vyhledá místní řetězec podobný O aplikaci.
        /// </summary>
        public static string About_Title {
            get {
                return ResourceManager.GetString("About_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný 
        ///Urwigo is a lightweight, standalone Wherigo.com compatible cartridge editor.
        /// </summary>
        public static string About1 {
            get {
                return ResourceManager.GetString("About1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný *Urwigo je open-souce projekt. Jsouce spektakuální, je stále místo pro váš nový, nevyužitý talent ...
        /// </summary>
        public static string About2 {
            get {
                return ResourceManager.GetString("About2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný For more information, visit:.
        /// </summary>
        public static string About3 {
            get {
                return ResourceManager.GetString("About3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Děkuji autorům projektů pro jejich open-source svět:.
        /// </summary>
        public static string AboutThanks {
            get {
                return ResourceManager.GetString("AboutThanks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný AvalonEdit, AvalonDock.
        /// </summary>
        public static string AboutThanksDoc {
            get {
                return ResourceManager.GetString("AboutThanksDoc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Sestavit.
        /// </summary>
        public static string Build {
            get {
                return ResourceManager.GetString("Build", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Sestavit a Nahrát.
        /// </summary>
        public static string BuildCompile {
            get {
                return ResourceManager.GetString("BuildCompile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Všechna zařízení.
        /// </summary>
        public static string BuildCompile_AllDevices {
            get {
                return ResourceManager.GetString("BuildCompile_AllDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Nahraje a zkompiluje cartridge pro všechna zařízení..
        /// </summary>
        public static string BuildCompile_Description {
            get {
                return ResourceManager.GetString("BuildCompile_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Garmin.
        /// </summary>
        public static string BuildCompile_Garmin {
            get {
                return ResourceManager.GetString("BuildCompile_Garmin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný PocketPC.
        /// </summary>
        public static string BuildCompile_PocketPC {
            get {
                return ResourceManager.GetString("BuildCompile_PocketPC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Balíček.
        /// </summary>
        public static string BuildPackage {
            get {
                return ResourceManager.GetString("BuildPackage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Vytvoří balíček cartridge pro všechna zařízení.
        ///.
        /// </summary>
        public static string BuildPackage_Description {
            get {
                return ResourceManager.GetString("BuildPackage_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Balíček (Win1252).
        /// </summary>
        public static string BuildPackageDefault {
            get {
                return ResourceManager.GetString("BuildPackageDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Vytvoří balíček pro všechna zařízení Wherigo.
        ///.
        /// </summary>
        public static string BuildPackageDefault_Description {
            get {
                return ResourceManager.GetString("BuildPackageDefault_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Balíček (UTF-8).
        /// </summary>
        public static string BuildPackageUTF8 {
            get {
                return ResourceManager.GetString("BuildPackageUTF8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Vytvoří balíček kódovaný v UTF-8..
        /// </summary>
        public static string BuildPackageUTF8_Description {
            get {
                return ResourceManager.GetString("BuildPackageUTF8_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Zavřít.
        /// </summary>
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Kompilovat Online.
        /// </summary>
        public static string CompileOnline {
            get {
                return ResourceManager.GetString("CompileOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Kompilovat cartridge na serveru Wherigo.com..
        /// </summary>
        public static string CompileOnline_Description {
            get {
                return ResourceManager.GetString("CompileOnline_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Editovat.
        /// </summary>
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Soubor.
        /// </summary>
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Zavřít.
        /// </summary>
        public static string FileExit {
            get {
                return ResourceManager.GetString("FileExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Nový.
        /// </summary>
        public static string FileNew {
            get {
                return ResourceManager.GetString("FileNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Otevřít.
        /// </summary>
        public static string FileOpen {
            get {
                return ResourceManager.GetString("FileOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Naposledy otevřené.
        /// </summary>
        public static string FileRecentFiles {
            get {
                return ResourceManager.GetString("FileRecentFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Uložit.
        /// </summary>
        public static string FileSave {
            get {
                return ResourceManager.GetString("FileSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Uložit Jako.
        /// </summary>
        public static string FileSaveAs {
            get {
                return ResourceManager.GetString("FileSaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Nastavení.
        /// </summary>
        public static string FileSettings {
            get {
                return ResourceManager.GetString("FileSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Nápověda.
        /// </summary>
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný O aplikaci.
        /// </summary>
        public static string HelpAbout {
            get {
                return ResourceManager.GetString("HelpAbout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Změny.
        /// </summary>
        public static string HelpChangeLog {
            get {
                return ResourceManager.GetString("HelpChangeLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Propagace.
        /// </summary>
        public static string HelpPropagation {
            get {
                return ResourceManager.GetString("HelpPropagation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Kupte si Urwigo triko s krásnými fraktály.
        ///
        ///.
        /// </summary>
        public static string HelpPropagationShirt1 {
            get {
                return ResourceManager.GetString("HelpPropagationShirt1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Triko dostanete například v European Geocaching Event, drakobijeckém klubu v Praze, nebo v kolejní restauraci u Jednorožce.
        ///.
        /// </summary>
        public static string HelpPropagationShirt2 {
            get {
                return ResourceManager.GetString("HelpPropagationShirt2", resourceCulture);
            }
        }
        
        public static string HelpPropagationShirt3 {
            get {
                return ResourceManager.GetString("HelpPropagationShirt3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Návody.
        /// </summary>
        public static string HelpTutorials {
            get {
                return ResourceManager.GetString("HelpTutorials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Návod pro Urwigo v projektu Wherigo pro začátečníky.
        /// </summary>
        public static string HelpTutorialsCzech {
            get {
                return ResourceManager.GetString("HelpTutorialsCzech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Wherigo tutorial and guide for newbies.
        /// </summary>
        public static string HelpTutorialsEnglish {
            get {
                return ResourceManager.GetString("HelpTutorialsEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Short Urwigo tutorial for the german Wherigo Community&lt;br/&gt; http://wiki.wherigo.com/index.php?title=UrwigoTutorial_de.
        /// </summary>
        public static string HelpTutorialsGerman {
            get {
                return ResourceManager.GetString("HelpTutorialsGerman", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Importovat.
        /// </summary>
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Importovaná karkulačka..
        /// </summary>
        public static string ImportBuilder {
            get {
                return ResourceManager.GetString("ImportBuilder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Spustit.
        /// </summary>
        public static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Version: {0} ({1}) {2}.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Zobrazit.
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Cartridge.
        /// </summary>
        public static string ViewCartridge {
            get {
                return ResourceManager.GetString("ViewCartridge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Postavy.
        /// </summary>
        public static string ViewCharacters {
            get {
                return ResourceManager.GetString("ViewCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Funkce.
        /// </summary>
        public static string ViewFunctions {
            get {
                return ResourceManager.GetString("ViewFunctions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Vstupy.
        /// </summary>
        public static string ViewInputs {
            get {
                return ResourceManager.GetString("ViewInputs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Položky.
        /// </summary>
        public static string ViewItems {
            get {
                return ResourceManager.GetString("ViewItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Média.
        /// </summary>
        public static string ViewMedia {
            get {
                return ResourceManager.GetString("ViewMedia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Úkoly.
        /// </summary>
        public static string ViewTasks {
            get {
                return ResourceManager.GetString("ViewTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Časovače.
        /// </summary>
        public static string ViewTimers {
            get {
                return ResourceManager.GetString("ViewTimers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Direktivy.
        /// </summary>
        public static string ViewUserDirectives {
            get {
                return ResourceManager.GetString("ViewUserDirectives", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Uživatelské funkce.
        /// </summary>
        public static string ViewUserFunctions {
            get {
                return ResourceManager.GetString("ViewUserFunctions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Proměnné.
        /// </summary>
        public static string ViewVariables {
            get {
                return ResourceManager.GetString("ViewVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec podobný Zóny.
        /// </summary>
        public static string ViewZones {
            get {
                return ResourceManager.GetString("ViewZones", resourceCulture);
            }
        }
    }
}
