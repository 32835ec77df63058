namespace LorroRex.Urwigo.Localization {
    /// <summary>
    ///   Event names, current-object names and validation messages of the cartridge objects.
    /// </summary>
    // Strongly typed resource class in the form StronglyTypedResourceBuilder writes; its texts are in WherigoRes.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class WherigoRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal WherigoRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroRex.Urwigo.Localization.WherigoRes", typeof(WherigoRes).Assembly);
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
        ///   Looks up a localized string similar to More than 7 zones are active at the start; some players handle only a few act....
        /// </summary>
        public static string Cartridge_ActiveZoneLimit {
            get {
                return ResourceManager.GetString("Cartridge_ActiveZoneLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On end.
        /// </summary>
        public static string Cartridge_OnEnd {
            get {
                return ResourceManager.GetString("Cartridge_OnEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On resume.
        /// </summary>
        public static string Cartridge_OnResume {
            get {
                return ResourceManager.GetString("Cartridge_OnResume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On save.
        /// </summary>
        public static string Cartridge_OnSave {
            get {
                return ResourceManager.GetString("Cartridge_OnSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On start.
        /// </summary>
        public static string Cartridge_OnStart {
            get {
                return ResourceManager.GetString("Cartridge_OnStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cartridge must be visible.
        /// </summary>
        public static string Cartridge_VisibleSet {
            get {
                return ResourceManager.GetString("Cartridge_VisibleSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Environment.
        /// </summary>
        public static string Environment {
            get {
                return ResourceManager.GetString("Environment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Module not found or invalid require call: {0}.
        /// </summary>
        public static string Exception_ModuleNotFound {
            get {
                return ResourceManager.GetString("Exception_ModuleNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On call.
        /// </summary>
        public static string Function_Call {
            get {
                return ResourceManager.GetString("Function_Call", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unnamed.
        /// </summary>
        public static string Object_Name {
            get {
                return ResourceManager.GetString("Object_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the name.
        /// </summary>
        public static string Object_NameSet {
            get {
                return ResourceManager.GetString("Object_NameSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File not found:.
        /// </summary>
        public static string Resource_FileNotFound {
            get {
                return ResourceManager.GetString("Resource_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On active changed.
        /// </summary>
        public static string Task_ActiveChanged {
            get {
                return ResourceManager.GetString("Task_ActiveChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On click.
        /// </summary>
        public static string Task_Click {
            get {
                return ResourceManager.GetString("Task_Click", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On complete changed.
        /// </summary>
        public static string Task_CompleteChanged {
            get {
                return ResourceManager.GetString("Task_CompleteChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On correctness changed.
        /// </summary>
        public static string Task_CorrectStateChanged {
            get {
                return ResourceManager.GetString("Task_CorrectStateChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On start.
        /// </summary>
        public static string Timer_Start {
            get {
                return ResourceManager.GetString("Timer_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On stop.
        /// </summary>
        public static string Timer_Stop {
            get {
                return ResourceManager.GetString("Timer_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On tick.
        /// </summary>
        public static string Timer_Tick {
            get {
                return ResourceManager.GetString("Timer_Tick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On click.
        /// </summary>
        public static string VisibleInventoryObject_Click {
            get {
                return ResourceManager.GetString("VisibleInventoryObject_Click", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current character.
        /// </summary>
        public static string WigoCharacterCurrent_Name {
            get {
                return ResourceManager.GetString("WigoCharacterCurrent_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cartridge has no characters.
        /// </summary>
        public static string WigoCurrentCharacter_NoCharacters {
            get {
                return ResourceManager.GetString("WigoCurrentCharacter_NoCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cartridge has no inputs.
        /// </summary>
        public static string WigoCurrentInput_NoInputs {
            get {
                return ResourceManager.GetString("WigoCurrentInput_NoInputs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cartridge has no items.
        /// </summary>
        public static string WigoCurrentItem_NoItems {
            get {
                return ResourceManager.GetString("WigoCurrentItem_NoItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cartridge has no tasks.
        /// </summary>
        public static string WigoCurrentTask_NoTasks {
            get {
                return ResourceManager.GetString("WigoCurrentTask_NoTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cartridge has no timers.
        /// </summary>
        public static string WigoCurrentTimer_NoTimers {
            get {
                return ResourceManager.GetString("WigoCurrentTimer_NoTimers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cartridge has no zones.
        /// </summary>
        public static string WigoCurrentZone_NoZones {
            get {
                return ResourceManager.GetString("WigoCurrentZone_NoZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current input.
        /// </summary>
        public static string WigoInputCurrent_Name {
            get {
                return ResourceManager.GetString("WigoInputCurrent_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current item.
        /// </summary>
        public static string WigoItemCurrent_Name {
            get {
                return ResourceManager.GetString("WigoItemCurrent_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current task.
        /// </summary>
        public static string WigoTaskCurrent_Name {
            get {
                return ResourceManager.GetString("WigoTaskCurrent_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current timer.
        /// </summary>
        public static string WigoTimerCurrent_Name {
            get {
                return ResourceManager.GetString("WigoTimerCurrent_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current zone.
        /// </summary>
        public static string WigoZoneCurrent_Name {
            get {
                return ResourceManager.GetString("WigoZoneCurrent_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On active changed.
        /// </summary>
        public static string Zone_ActiveChanged {
            get {
                return ResourceManager.GetString("Zone_ActiveChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On distant.
        /// </summary>
        public static string Zone_Distant {
            get {
                return ResourceManager.GetString("Zone_Distant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On enter.
        /// </summary>
        public static string Zone_Enter {
            get {
                return ResourceManager.GetString("Zone_Enter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On exit.
        /// </summary>
        public static string Zone_Exit {
            get {
                return ResourceManager.GetString("Zone_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On zone active changed.
        /// </summary>
        public static string Zone_GlobalActiveChanged {
            get {
                return ResourceManager.GetString("Zone_GlobalActiveChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On zone distant.
        /// </summary>
        public static string Zone_GlobalDistant {
            get {
                return ResourceManager.GetString("Zone_GlobalDistant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On zone enter.
        /// </summary>
        public static string Zone_GlobalEnter {
            get {
                return ResourceManager.GetString("Zone_GlobalEnter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On zone exit.
        /// </summary>
        public static string Zone_GlobalExit {
            get {
                return ResourceManager.GetString("Zone_GlobalExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On zone proximity.
        /// </summary>
        public static string Zone_GlobalProximity {
            get {
                return ResourceManager.GetString("Zone_GlobalProximity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A zone needs at least 3 points.
        /// </summary>
        public static string Zone_MinimumPoints {
            get {
                return ResourceManager.GetString("Zone_MinimumPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On proximity.
        /// </summary>
        public static string Zone_Proximity {
            get {
                return ResourceManager.GetString("Zone_Proximity", resourceCulture);
            }
        }
    }
}
