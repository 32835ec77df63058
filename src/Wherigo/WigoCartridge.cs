namespace LorroRex.Urwigo.Wherigo
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Xml;
    using System.Xml.Linq;
    using ICSharpCode.SharpZipLib.Zip;
    using LorroRex.Collections;
    using LorroRex.Diagrams;
    using LorroRex.LuaParser;
    using LorroRex.LuaParser.Dom;
    using LorroRex.LuaParser.Interpreter;
    using LorroRex.Serialization;
    using LorroRex.Urwigo.Wherigo.Actions;
    using LorroRex.Urwigo.Wherigo.LuaModel;
    using LorroRex.Wpf;
    using ZonesLinker;

    /// <summary>
    /// URWIGO wherigo cartridge
    /// </summary>
    public class WigoCartridge
        : WigoVisibleObject
    {
        #region fields
        public static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("en-US");
        // it is important to reserve variable for "dummy" current object in the beginning
        private const string m_dummyCurrentName = "dummy";
        private const string m_defaultCartridgeFilename = "_cartridge.lua";
        private string m_filename;
        private WigoObjectCollection<WigoMedia> m_media = new WigoObjectCollection<WigoMedia>();
        private WigoObjectCollection<WigoZone> m_zones = new WigoObjectCollection<WigoZone>();
        private WigoObjectCollection<WigoItem> m_items = new WigoObjectCollection<WigoItem>();
        private WigoObjectCollection<WigoCharacter> m_characters = new WigoObjectCollection<WigoCharacter>();
        private WigoObjectCollection<WigoVariable> m_variables = new WigoObjectCollection<WigoVariable>();
        private WigoObjectCollection<WigoTask> m_tasks = new WigoObjectCollection<WigoTask>();
        private WigoObjectCollection<WigoInput> m_inputs = new WigoObjectCollection<WigoInput>();
        private WigoObjectCollection<WigoTimer> m_timers = new WigoObjectCollection<WigoTimer>();
        private WigoObjectCollection<WigoFunction> m_functions = new WigoObjectCollection<WigoFunction>();
        private EventAction m_startAction;
        private EventAction m_endAction;
        private EventAction m_resumeAction;
        private EventAction m_saveAction;
        private GlobalEventAction m_globalZoneEnterAction;
        private GlobalEventAction m_globalZoneExitAction;
        private GlobalEventAction m_globalZoneDistantAction;
        private GlobalEventAction m_globalZoneProximityAction;
        private GlobalEventAction m_globalZoneActiveChangedAction;

        #region readonly dependency properties
        private static readonly DependencyPropertyKey PlayerPropertyKey = DependencyProperty.RegisterReadOnly("Player", typeof(WigoPlayer), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty PlayerProperty = PlayerPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey CurrentZonePropertyKey = DependencyProperty.RegisterReadOnly("CurrentZone", typeof(WigoCurrentZone), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentZoneProperty = CurrentZonePropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey CurrentCharacterPropertyKey = DependencyProperty.RegisterReadOnly("CurrentCharacter", typeof(WigoCurrentCharacter), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentCharacterProperty = CurrentCharacterPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey CurrentItemPropertyKey = DependencyProperty.RegisterReadOnly("CurrentItem", typeof(WigoCurrentItem), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentItemProperty = CurrentItemPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey CurrentTaskPropertyKey = DependencyProperty.RegisterReadOnly("CurrentTask", typeof(WigoCurrentTask), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentTaskProperty = CurrentTaskPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey CurrentTimerPropertyKey = DependencyProperty.RegisterReadOnly("CurrentTimer", typeof(WigoCurrentTimer), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentTimerProperty = CurrentTimerPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey CurrentInputPropertyKey = DependencyProperty.RegisterReadOnly("CurrentInput", typeof(WigoCurrentInput), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentInputProperty = CurrentInputPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey CurrentObjectsPropertyKey = DependencyProperty.RegisterReadOnly("CurrentObjects", typeof(WigoObjectBase[]), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentObjectsProperty = CurrentObjectsPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey EnvironmentPropertyKey = DependencyProperty.RegisterReadOnly("Environment", typeof(WigoEnvironment), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty EnvironmentProperty = EnvironmentPropertyKey.DependencyProperty;
        #endregion

        #region dependency properties
        public static readonly DependencyProperty InlineRequiresProperty = DependencyProperty.Register("InlineRequires", typeof(bool), typeof(WigoCartridge), new PropertyMetadata(false));
        public static readonly DependencyProperty InlineRequireLuaPathProperty = DependencyProperty.Register("InlineRequireLuaPath", typeof(string), typeof(WigoCartridge), new PropertyMetadata("?.lua; lua\\?.lua; lua\\?\\init.lua; ?\\init.lua"));
        public static readonly DependencyProperty ObfuscateStringsProperty = DependencyProperty.Register("ObfuscateStrings", typeof(bool), typeof(WigoCartridge), new PropertyMetadata(true));
        public static readonly DependencyProperty HashInputAnswersProperty = DependencyProperty.Register("HashInputAnswers", typeof(bool), typeof(WigoCartridge), new PropertyMetadata(true));
        public static readonly DependencyProperty ObfuscateIdentifiersProperty = DependencyProperty.Register("ObfuscateIdentifiers", typeof(bool), typeof(WigoCartridge), new PropertyMetadata(true));
        public static readonly DependencyProperty ProtectEmulatorProperty = DependencyProperty.Register("ProtectEmulator", typeof(bool), typeof(WigoCartridge), new PropertyMetadata(false));
        public static readonly DependencyProperty ProtectEmulatorTextProperty = DependencyProperty.Register("ProtectEmulatorText", typeof(string), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty ProtectSimulationProperty = DependencyProperty.Register("ProtectSimulation", typeof(bool), typeof(WigoCartridge), new PropertyMetadata(false));
        public static readonly DependencyProperty ProtectSimulationTextProperty = DependencyProperty.Register("ProtectSimulationText", typeof(string), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CompleteProperty = DependencyProperty.Register("Complete", typeof(bool), typeof(WigoCartridge), new PropertyMetadata(false));
        public static readonly DependencyProperty UseLoggingProperty = DependencyProperty.Register("UseLogging", typeof(bool), typeof(WigoCartridge), new PropertyMetadata(false));
        public static readonly DependencyProperty ActivityProperty = DependencyProperty.Register("Activity", typeof(WigoActivityType), typeof(WigoCartridge), new PropertyMetadata(WigoActivityType.TourGuide));
        public static readonly DependencyProperty StartingLocationProperty = DependencyProperty.Register("StartingLocation", typeof(WigoCoordinate?), typeof(WigoCartridge), new PropertyMetadata(null, UndoManager.DependencyPropertyChanged));
        public static readonly DependencyProperty StartingLocationDescriptionProperty = DependencyProperty.Register("StartingLocationDescription", typeof(string), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register("Version", typeof(string), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CompanyProperty = DependencyProperty.Register("Company", typeof(string), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty AuthorProperty = DependencyProperty.Register("Author", typeof(string), typeof(WigoCartridge), new PropertyMetadata(null));
        public static readonly DependencyProperty CreateDateProperty = DependencyProperty.Register("CreateDate", typeof(DateTime), typeof(WigoCartridge), new PropertyMetadata(default(DateTime)));
        public static readonly DependencyProperty UpdateDateProperty = DependencyProperty.Register("UpdateDate", typeof(DateTime), typeof(WigoCartridge), new PropertyMetadata(default(DateTime)));
        public static readonly DependencyProperty UserDirectivesProperty = DependencyProperty.Register("UserDirectives", typeof(string), typeof(WigoCartridge), new PropertyMetadata(null, UndoManager.DependencyPropertyChanged));
        public static readonly DependencyProperty UserFunctionsProperty = DependencyProperty.Register("UserFunctions", typeof(string), typeof(WigoCartridge), new PropertyMetadata(null, UndoManager.DependencyPropertyChanged));
        #endregion
        #endregion

        static WigoCartridge()
        {
            WigoObject.NameProperty.OverrideMetadata(typeof(WigoCartridge), new PropertyMetadata("Cartridge"));
        }

        public WigoCartridge()
        {
            StartAction = new EventAction();
            EndAction = new EventAction();
            ResumeAction = new EventAction();
            SaveAction = new EventAction();
            GlobalZoneEnterAction = new GlobalEventAction();
            GlobalZoneExitAction = new GlobalEventAction();
            GlobalZoneDistantAction = new GlobalEventAction();
            GlobalZoneProximityAction = new GlobalEventAction();
            GlobalZoneActiveChangedAction = new GlobalEventAction();
            Player = new WigoPlayer();
            CurrentObjects = new WigoObjectBase[]
            {
                CurrentZone = new WigoCurrentZone(),
                CurrentCharacter = new WigoCurrentCharacter(),
                CurrentItem = new WigoCurrentItem(),
                CurrentTask = new WigoCurrentTask(),
                CurrentInput = new WigoCurrentInput(),
                CurrentTimer = new WigoCurrentTimer(),
            };
            Environment = new WigoEnvironment();
            UpdateDate = CreateDate = DateTime.Now;
        }

        internal static LuaName LuaUrwigo
        {
            get { return new LuaName("_Urwigo"); }
        }

        public string Filename
        {
            get { return m_filename; }
            set { m_filename = value; }
        }

        public ObservableCollection<WigoMedia> Media
        {
            get { return m_media; }
        }

        public ObservableCollection<WigoZone> Zones
        {
            get { return m_zones; }
        }

        public ObservableCollection<WigoItem> Items
        {
            get { return m_items; }
        }

        public ObservableCollection<WigoCharacter> Characters
        {
            get { return m_characters; }
        }

        public ObservableCollection<WigoVariable> Variables
        {
            get { return m_variables; }
        }

        public ObservableCollection<WigoTask> Tasks
        {
            get { return m_tasks; }
        }

        public ObservableCollection<WigoInput> Inputs
        {
            get { return m_inputs; }
        }

        public ObservableCollection<WigoTimer> Timers
        {
            get { return m_timers; }
        }

        public ObservableCollection<WigoFunction> Functions
        {
            get { return m_functions; }
        }

        public WigoPlayer Player
        {
            get { return (WigoPlayer)GetValue(PlayerProperty); }
            private set { SetValue(PlayerPropertyKey, value); }
        }

        public WigoCurrentZone CurrentZone
        {
            get { return (WigoCurrentZone)GetValue(CurrentZoneProperty); }
            private set { SetValue(CurrentZonePropertyKey, value); }
        }

        public WigoCurrentCharacter CurrentCharacter
        {
            get { return (WigoCurrentCharacter)GetValue(CurrentCharacterProperty); }
            private set { SetValue(CurrentCharacterPropertyKey, value); }
        }

        public WigoCurrentItem CurrentItem
        {
            get { return (WigoCurrentItem)GetValue(CurrentItemProperty); }
            private set { SetValue(CurrentItemPropertyKey, value); }
        }

        public WigoCurrentTask CurrentTask
        {
            get { return (WigoCurrentTask)GetValue(CurrentTaskProperty); }
            private set { SetValue(CurrentTaskPropertyKey, value); }
        }

        public WigoCurrentTimer CurrentTimer
        {
            get { return (WigoCurrentTimer)GetValue(CurrentTimerProperty); }
            private set { SetValue(CurrentTimerPropertyKey, value); }
        }

        public WigoCurrentInput CurrentInput
        {
            get { return (WigoCurrentInput)GetValue(CurrentInputProperty); }
            private set { SetValue(CurrentInputPropertyKey, value); }
        }

        public WigoObjectBase[] CurrentObjects
        {
            get { return (WigoObjectBase[])GetValue(CurrentObjectsProperty); }
            private set { SetValue(CurrentObjectsPropertyKey, value); }
        }

        public WigoEnvironment Environment
        {
            get { return (WigoEnvironment)GetValue(EnvironmentProperty); }
            private set { SetValue(EnvironmentPropertyKey, value); }
        }

        public bool InlineRequires
        {
            get { return (bool)GetValue(InlineRequiresProperty); }
            set { SetValue(InlineRequiresProperty, value); }
        }

        public string InlineRequireLuaPath
        {
            get { return (string)GetValue(InlineRequireLuaPathProperty); }
            set { SetValue(InlineRequireLuaPathProperty, value); }
        }

        public bool ObfuscateStrings
        {
            get { return (bool)GetValue(ObfuscateStringsProperty); }
            set { SetValue(ObfuscateStringsProperty, value); }
        }

        public bool HashInputAnswers
        {
            get { return (bool)GetValue(HashInputAnswersProperty); }
            set { SetValue(HashInputAnswersProperty, value); }
        }

        public bool ObfuscateIdentifiers
        {
            get { return (bool)GetValue(ObfuscateIdentifiersProperty); }
            set { SetValue(ObfuscateIdentifiersProperty, value); }
        }

        public bool ProtectEmulator
        {
            get { return (bool)GetValue(ProtectEmulatorProperty); }
            set { SetValue(ProtectEmulatorProperty, value); }
        }

        public string ProtectEmulatorText
        {
            get { return (string)GetValue(ProtectEmulatorTextProperty); }
            set { SetValue(ProtectEmulatorTextProperty, value); }
        }

        public bool ProtectSimulation
        {
            get { return (bool)GetValue(ProtectSimulationProperty); }
            set { SetValue(ProtectSimulationProperty, value); }
        }

        public string ProtectSimulationText
        {
            get { return (string)GetValue(ProtectSimulationTextProperty); }
            set { SetValue(ProtectSimulationTextProperty, value); }
        }


        [WigoCodeProperty]
        public bool Complete
        {
            get { return (bool)GetValue(CompleteProperty); }
            set { SetValue(CompleteProperty, value); }
        }

        public bool UseLogging
        {
            get { return (bool)GetValue(UseLoggingProperty); }
            set { SetValue(UseLoggingProperty, value); }
        }

        [WigoCodeProperty]
        public WigoActivityType Activity
        {
            get { return (WigoActivityType)GetValue(ActivityProperty); }
            set { SetValue(ActivityProperty, value); }
        }

        public WigoCoordinate? StartingLocation
        {
            get { return (WigoCoordinate?)GetValue(StartingLocationProperty); }
            set { SetValue(StartingLocationProperty, value); }
        }

        [WigoCodeProperty]
        public string StartingLocationDescription
        {
            get { return (string)GetValue(StartingLocationDescriptionProperty); }
            set { SetValue(StartingLocationDescriptionProperty, value); }
        }

        [WigoCodeProperty]
        public string Version
        {
            get { return (string)GetValue(VersionProperty); }
            set { SetValue(VersionProperty, value); }
        }

        [WigoCodeProperty]
        public string Company
        {
            get { return (string)GetValue(CompanyProperty); }
            set { SetValue(CompanyProperty, value); }
        }

        [WigoCodeProperty]
        public string Author
        {
            get { return (string)GetValue(AuthorProperty); }
            set { SetValue(AuthorProperty, value); }
        }

        public DateTime CreateDate
        {
            get { return (DateTime)GetValue(CreateDateProperty); }
            set { SetValue(CreateDateProperty, value); }
        }

        public DateTime UpdateDate
        {
            get { return (DateTime)GetValue(UpdateDateProperty); }
            set { SetValue(UpdateDateProperty, value); }
        }

        public string UserDirectives
        {
            get { return (string)GetValue(UserDirectivesProperty); }
            set { SetValue(UserDirectivesProperty, value); }
        }

        public string UserFunctions
        {
            get { return (string)GetValue(UserFunctionsProperty); }
            set { SetValue(UserFunctionsProperty, value); }
        }

        public EventAction StartAction
        {
            get { return m_startAction; }
            private set
            {
                m_startAction = value;
                value.SetOwner(this, LorroRex.Urwigo.Localization.WherigoRes.Cartridge_OnStart);
            }
        }

        public EventAction EndAction
        {
            get { return m_endAction; }
            private set
            {
                m_endAction = value;
                value.SetOwner(this, LorroRex.Urwigo.Localization.WherigoRes.Cartridge_OnEnd);
            }
        }

        public EventAction ResumeAction
        {
            get { return m_resumeAction; }
            private set
            {
                m_resumeAction = value;
                value.SetOwner(this, LorroRex.Urwigo.Localization.WherigoRes.Cartridge_OnResume);
            }
        }

        public EventAction SaveAction
        {
            get { return m_saveAction; }
            private set
            {
                m_saveAction = value;
                value.SetOwner(this, LorroRex.Urwigo.Localization.WherigoRes.Cartridge_OnSave);
            }
        }

        public GlobalEventAction GlobalZoneEnterAction
        {
            get { return m_globalZoneEnterAction; }
            private set
            {
                m_globalZoneEnterAction = value;
                value.SetOwner(this, LorroRex.Urwigo.Localization.WherigoRes.Zone_GlobalEnter, "GlobalZoneEnter");
            }
        }

        public GlobalEventAction GlobalZoneExitAction
        {
            get { return m_globalZoneExitAction; }
            private set
            {
                m_globalZoneExitAction = value;
                value.SetOwner(this, LorroRex.Urwigo.Localization.WherigoRes.Zone_GlobalExit, "GlobalZoneExit");
            }
        }

        public GlobalEventAction GlobalZoneDistantAction
        {
            get { return m_globalZoneDistantAction; }
            private set
            {
                m_globalZoneDistantAction = value;
                value.SetOwner(this, LorroRex.Urwigo.Localization.WherigoRes.Zone_GlobalDistant, "GlobalZoneDistant");
            }
        }

        public GlobalEventAction GlobalZoneProximityAction
        {
            get { return m_globalZoneProximityAction; }
            private set
            {
                m_globalZoneProximityAction = value;
                value.SetOwner(this, LorroRex.Urwigo.Localization.WherigoRes.Zone_GlobalProximity, "GlobalZoneProximity");
            }
        }

        public GlobalEventAction GlobalZoneActiveChangedAction
        {
            get { return m_globalZoneActiveChangedAction; }
            private set
            {
                m_globalZoneActiveChangedAction = value;
                value.SetOwner(this, LorroRex.Urwigo.Localization.WherigoRes.Zone_GlobalActiveChanged, "GlobalZoneActiveChanged");
            }
        }

        public WigoValidationContext Validate()
        {
            WigoValidationContext context = new WigoValidationContext(this);
            Validate(context);
            return context;
        }

        public override void Validate(WigoValidationContext context)
        {
            base.Validate(context);
            if (!Visible)
            {
                context.AddError(this, LorroRex.Urwigo.Localization.WherigoRes.Cartridge_VisibleSet, false, WigoVisibleObject.VisibleProperty);
            }
            if (m_zones.Count(x => x.Active) > 7)
            {
                context.AddError(this, LorroRex.Urwigo.Localization.WherigoRes.Cartridge_ActiveZoneLimit, true, null);
            }
            m_media.Validate(context);
            m_zones.Validate(context);
            m_items.Validate(context);
            m_characters.Validate(context);
            m_variables.Validate(context);
            m_tasks.Validate(context);
            m_inputs.Validate(context);
            m_timers.Validate(context);
            m_functions.Validate(context);
            Player.Validate(context);
            foreach (WigoObjectBase x in CurrentObjects)
            {
                x.Validate(context);
            }
            Environment.Validate(context);
            context.ValidateAction(this, m_startAction);
            context.ValidateAction(this, m_endAction);
            context.ValidateAction(this, m_resumeAction);
            context.ValidateAction(this, m_saveAction);
            context.ValidateAction(this, m_globalZoneEnterAction);
            context.ValidateAction(this, m_globalZoneExitAction);
            context.ValidateAction(this, m_globalZoneDistantAction);
            context.ValidateAction(this, m_globalZoneProximityAction);
            context.ValidateAction(this, m_globalZoneActiveChangedAction);

            foreach (ActionValidationError x in WigoValidationContext.ValidateLuaCode(UserDirectives, false))
            {
                context.AddError(
                    new WigoValidationEntry(
                        this, 
                        new ActionValidationError(x.ErrorText, x.IsWarning, UserDirectivesProperty)));
            }
            foreach (ActionValidationError x in WigoValidationContext.ValidateLuaCode(UserFunctions, false))
            {
                context.AddError(
                    new WigoValidationEntry(
                        this, 
                        new ActionValidationError(x.ErrorText, x.IsWarning, UserFunctionsProperty)));
            }
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue("Activity", Activity);
            info.AddValue("StartingLocationDescription", StartingLocationDescription);
            info.AddValue("StartingLocation", StartingLocation);
            info.AddValue("Version", Version);
            info.AddValue("Company", Company);
            info.AddValue("Author", Author);
            info.AddValue("CreateDate", CreateDate);
            info.AddValue("UpdateDate", UpdateDate);
            info.AddValue("Complete", Complete);
            info.AddValue("UseLogging", UseLogging);
            info.AddValue("InlineRequires", InlineRequires);
            info.AddValue("InlineRequireLuaPath", InlineRequireLuaPath);
            info.AddValue("ObfuscateStrings", ObfuscateStrings);
            info.AddValue("HashInputAnswers", HashInputAnswers);
            info.AddValue("ObfuscateIdentifiers", ObfuscateIdentifiers);
            info.AddValue("ProtectEmulator", ProtectEmulator);
            info.AddValue("ProtectEmulatorText", ProtectEmulatorText);
            info.AddValue("ProtectSimulation", ProtectSimulation);
            info.AddValue("ProtectSimulationText", ProtectSimulationText);
            info.AddValues("Media", m_media);
            info.AddValues("Zones", m_zones);
            info.AddValues("Items", m_items);
            info.AddValues("Characters", m_characters);
            info.AddValues("Variables", m_variables);
            info.AddValues("Tasks", m_tasks);
            info.AddValues("Inputs", m_inputs);
            info.AddValues("Timers", m_timers);
            info.AddValues("Functions", m_functions);
            info.AddValue("Player", Player);
            info.AddValue("CurrentZone", CurrentZone);
            info.AddValue("CurrentCharacter", CurrentCharacter);
            info.AddValue("CurrentItem", CurrentItem);
            info.AddValue("CurrentTask", CurrentTask);
            info.AddValue("CurrentInput", CurrentInput);
            info.AddValue("CurrentTimer", CurrentTimer);
            info.AddValue("Environment", Environment);
            info.AddValue("StartAction", StartAction);
            info.AddValue("EndAction", EndAction);
            info.AddValue("ResumeAction", ResumeAction);
            info.AddValue("SaveAction", SaveAction);
            info.AddValue("GlobalZoneEnterAction", GlobalZoneEnterAction);
            info.AddValue("GlobalZoneExitAction", GlobalZoneExitAction);
            info.AddValue("GlobalZoneDistantAction", GlobalZoneDistantAction);
            info.AddValue("GlobalZoneProximityAction", GlobalZoneProximityAction);
            info.AddValue("GlobalZoneActiveChangedAction", GlobalZoneActiveChangedAction);
            info.AddValue("UserDirectives", UserDirectives);
            info.AddValue("UserFunctions", UserFunctions);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            Activity = info.GetValue<WigoActivityType>("Activity");
            StartingLocationDescription = info.GetValue<string>("StartingLocationDescription");
            StartingLocation = info.GetValue<WigoCoordinate?>("StartingLocation", default(WigoCoordinate?));
            Version = info.GetValue<string>("Version");
            Company = info.GetValue<string>("Company");
            Author = info.GetValue<string>("Author");
            CreateDate = info.GetValue<DateTime>("CreateDate");
            UpdateDate = info.GetValue<DateTime>("UpdateDate");
            Complete = info.GetValue<bool>("Complete");
            UseLogging = info.GetValue<bool>("UseLogging");
            InlineRequires = info.GetValue<bool>("InlineRequires", InlineRequires);
            InlineRequireLuaPath = info.GetValue<string>("InlineRequireLuaPath", InlineRequireLuaPath);
            ObfuscateStrings = info.GetValue<bool>("ObfuscateStrings", ObfuscateStrings);
            HashInputAnswers = info.GetValue<bool>("HashInputAnswers", HashInputAnswers);
            ObfuscateIdentifiers = info.GetValue<bool>("ObfuscateIdentifiers", ObfuscateIdentifiers);
            ProtectEmulator = info.GetValue<bool>("ProtectEmulator", ProtectEmulator);
            ProtectEmulatorText = info.GetValue<string>("ProtectEmulatorText", ProtectEmulatorText);
            ProtectSimulation = info.GetValue<bool>("ProtectSimulation", ProtectSimulation);
            ProtectSimulationText = info.GetValue<string>("ProtectSimulationText", ProtectSimulationText);
            m_media.AddRange(info.GetValues("Media"));
            m_zones.AddRange(info.GetValues("Zones"));
            m_items.AddRange(info.GetValues("Items"));
            m_characters.AddRange(info.GetValues("Characters"));
            m_variables.AddRange(info.GetValues("Variables"));
            m_tasks.AddRange(info.GetValues("Tasks"));
            m_inputs.AddRange(info.GetValues("Inputs"));
            m_timers.AddRange(info.GetValues("Timers"));
            m_functions.AddRange(info.GetValues("Functions"));
            Player = info.GetValue<WigoPlayer>("Player");
            CurrentObjects = new WigoObjectBase[]
            {
                CurrentZone = info.GetValue("CurrentZone", CurrentZone),
                CurrentCharacter = info.GetValue("CurrentCharacter", CurrentCharacter),
                CurrentItem = info.GetValue("CurrentItem", CurrentItem),
                CurrentTask = info.GetValue("CurrentTask", CurrentTask),
                CurrentInput = info.GetValue("CurrentInput", CurrentInput),
                CurrentTimer = info.GetValue("CurrentTimer", CurrentTimer),
            };
            Environment = info.GetValue<WigoEnvironment>("Environment");
            StartAction = info.GetValue<EventAction>("StartAction");
            EndAction = info.GetValue<EventAction>("EndAction");
            ResumeAction = info.GetValue<EventAction>("ResumeAction");
            SaveAction = info.GetValue<EventAction>("SaveAction");
            GlobalZoneEnterAction = info.GetValue<GlobalEventAction>("GlobalZoneEnterAction", GlobalZoneEnterAction);
            GlobalZoneExitAction = info.GetValue<GlobalEventAction>("GlobalZoneExitAction", GlobalZoneExitAction);
            GlobalZoneDistantAction = info.GetValue<GlobalEventAction>("GlobalZoneDistantAction", GlobalZoneDistantAction);
            GlobalZoneProximityAction = info.GetValue<GlobalEventAction>("GlobalZoneProximityAction", GlobalZoneProximityAction);
            GlobalZoneActiveChangedAction = info.GetValue<GlobalEventAction>("GlobalZoneActiveChangedAction", GlobalZoneActiveChangedAction);
            UserDirectives = info.GetValue<string>("UserDirectives", null);
            UserFunctions = info.GetValue<string>("UserFunctions", null);
        }

        protected override void OnRemoved()
        {
            throw new InvalidOperationException("Cartridge cannot be removed");
        }

        public void Save()
        {
            Save(false);
        }

        public void Save(bool removeDuplicatesByName)
        {
            if (m_filename == null)
            {
                throw new InvalidOperationException();
            }
            UpdateDate = DateTime.Now;
            var serializer = new WigoXSerializer(removeDuplicatesByName);
            XDocument doc = new XDocument(serializer.Serialize(this));
            using (var output = XmlWriter.Create(m_filename, new XmlWriterSettings() { Indent = true, IndentChars = "", NewLineOnAttributes = false }))
            {
                doc.Save(output);
            }
        }

        /// <summary>
        /// Packages cartridge files
        /// </summary>
        public WigoCartridgeLuaIntermediate BuildPackageFiles(
            IWigoExportPackager packager,
            string cartridgeFilename,
            bool disableProtection,
            bool utf8Encoding)
        {
            // generate lua code in-memory
            WigoValidationContext validationContext = Validate();
            if (validationContext.GetErrors().Any(x => !x.Error.IsWarning))
            {
                throw new InvalidOperationException("Cartridge has errors");
            }

            LuaChunk chunk = new LuaChunk();
            WigoLuaExportContext exportContext = new WigoLuaExportContext(this, validationContext, chunk.Statements, packager)
            {
                DisableProtection = disableProtection,
                RemoveDiacritic = !utf8Encoding
            };

            // construct string decoder from the strategy
            var stringDecoder = new LuaStringObfuscator(validationContext.Rand, utf8Encoding ? Encoding.UTF8 : Encoding.ASCII);
            stringDecoder.DecodeFunctionName = validationContext.CreateRandomIdentifier(null, null, "_", 3, 6);
            exportContext.CartridgeDirectory = GetCartridgeDirectory();
            exportContext.StringEncoder = stringDecoder;
            exportContext.UserCodeProcessor = new CartridgeUserCodeProcessor(this);
            exportContext.CreateResourceName(cartridgeFilename); // always!
            using (UndoManager.BeginDummyGroup())
                LuaExport(WigoLuaExportPhase.Content, exportContext);
            using (StringWriter strw = new StringWriter())
            {
                LuaWriter luaw = new LuaWriter(strw);
                chunk.Write(luaw);
                if (utf8Encoding)
                {
                    packager.PackageText(cartridgeFilename, strw.ToString(), Encoding.UTF8);
                }
                else
                {
                    packager.PackageText(cartridgeFilename, strw.ToString(), Encoding.ASCII);
                }

            }

            return new WigoCartridgeLuaIntermediate()
            {
                Chunk = chunk,
                Id = exportContext.GetId(this),
            };
        }

        public void BuildPackage(Stream stream, bool disableProtection, bool utf8Encoding)
        {
            using (var zipOutput = new ZipOutputStream(stream))
            {
                zipOutput.SetLevel(9);
                BuildPackageFiles(new ZipPackager(this, zipOutput), m_defaultCartridgeFilename, disableProtection, utf8Encoding);
                zipOutput.Finish();
                zipOutput.Close();
            }
        }

        public void BuildPackage(string packageFilename, bool disableProtection, bool utf8Encoding)
        {
            try
            {
                using (Stream stream = File.Create(packageFilename))
                {
                    BuildPackage(stream, disableProtection, utf8Encoding);
                }
            }
            catch
            {
                try
                {
                    File.Delete(packageFilename);
                }
                catch
                {
                }
                throw;
            }
        }

        public void Compile(Groundspeak.Wherigo.ZonesLinker.DeviceType deviceType, string binaryFilename, CartridgeCompilationSettings settings)
        {
            string workingDirectory = Path.Combine(GetCartridgeDirectory() ?? Path.GetTempPath(), "compile-" + Guid.NewGuid().ToString("D"));
            try
            {
                string cartridgeFilename = m_defaultCartridgeFilename;
                WigoCartridgeLuaIntermediate intermediate = BuildPackageFiles(new CopyPackager(this, workingDirectory), cartridgeFilename, settings.DisableProtection, settings.UTF8Encoding);
                string cartridgeFilepath = Path.Combine(workingDirectory, cartridgeFilename);
                UrwigoZonesLinker zonesLinker = new UrwigoZonesLinker();
                zonesLinker.CreateZonesFile2(
                    File.ReadAllText(cartridgeFilepath),
                    workingDirectory,
                    binaryFilename,
                    intermediate.Id.ToString("D"),
                    settings.PlayerName ?? "Builder",
                    -1,
                    settings.CompletionCode ?? "builder",
                    deviceType,
                    Groundspeak.Wherigo.ZonesLinker.EngineVersion.VER09);
            }
            finally
            {
                try
                {
                    Directory.Delete(workingDirectory, true);
                }
                catch
                {
                }
            }
        }

        public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
        {
            // globals
            context.Statements.Add(new LuaExpressionStatement()
            {
                Expression = new LuaFunctionCallExpression(
                    new LuaName("require"),
                    null,
                    new LuaExpression[]
                    {
                        new LuaValueExpression("Wherigo"),
                    }),
            });
            // make references to Wherigo* objects short
            context.Statements.Add(new LuaAssignmentStatement(new LuaName("ZonePoint"), new LuaSnippetExpression("Wherigo.ZonePoint")));
            context.Statements.Add(new LuaAssignmentStatement(new LuaName("Distance"), new LuaSnippetExpression("Wherigo.Distance")));
            context.Statements.Add(new LuaAssignmentStatement(new LuaName("Player"), new LuaSnippetExpression("Wherigo.Player")));

            // decoding function if obfuscation turned on
            if (context.StringEncoder != null)
            {
                context.Statements.Add(new LuaSnippetStatement());
                context.Statements.Add(new LuaLineComment(" String decode --"));
                context.StringEncoder.AddDecodeFunction(context);
            }

            // internal function
            context.Statements.Add(new LuaSnippetStatement(
@"
-- Internal functions --
require ""table""
require ""math""

math.randomseed(os.time())
math.random()
math.random()
math.random()

_Urwigo = {}

_Urwigo.InlineRequireLoaded = {}
_Urwigo.InlineRequireRes = {}
_Urwigo.InlineRequire = function(moduleName)
  local res
  if _Urwigo.InlineRequireLoaded[moduleName] == nil then
    res = _Urwigo.InlineModuleFunc[moduleName]()
    _Urwigo.InlineRequireLoaded[moduleName] = 1
    _Urwigo.InlineRequireRes[moduleName] = res
  else
    res = _Urwigo.InlineRequireRes[moduleName]
  end
  return res
end

_Urwigo.Round = function(num, idp)
  local mult = 10^(idp or 0)
  return math.floor(num * mult + 0.5) / mult
end

_Urwigo.Ceil = function(num, idp)
  local mult = 10^(idp or 0)
  return math.ceil(num * mult) / mult
end

_Urwigo.Floor = function(num, idp)
  local mult = 10^(idp or 0)
  return math.floor(num * mult) / mult
end

_Urwigo.DialogQueue = {}
_Urwigo.RunDialogs = function(callback)
	local dialogs = _Urwigo.DialogQueue
	local lastCallback = nil
	_Urwigo.DialogQueue = {}
	local msgcb = {}
	msgcb = function(action)
		if action ~= nil then
			if lastCallback ~= nil then
				lastCallback(action)
			end
			local entry = table.remove(dialogs, 1)
			if entry ~= nil then
				lastCallback = entry.Callback;
				if entry.Text ~= nil then
					Wherigo.MessageBox({Text = entry.Text, Media=entry.Media, Buttons=entry.Buttons, Callback=msgcb})
				else
					msgcb(action)
				end
			else
				if callback ~= nil then
					callback()
				end
			end
		end
	end
	msgcb(true) -- any non-null argument
end

_Urwigo.MessageBox = function(tbl)
    _Urwigo.RunDialogs(function() Wherigo.MessageBox(tbl) end)
end

_Urwigo.OldDialog = function(tbl)
    _Urwigo.RunDialogs(function() Wherigo.Dialog(tbl) end)
end

_Urwigo.Dialog = function(buffered, tbl, callback)
	for k,v in ipairs(tbl) do
		table.insert(_Urwigo.DialogQueue, v)
	end
	if callback ~= nil then
		table.insert(_Urwigo.DialogQueue, {Callback=callback})
	end
	if not buffered then
		_Urwigo.RunDialogs(nil)
	end
end

_Urwigo.Hash = function(str)
   local b = 378551;
   local a = 63689;
   local hash = 0;
   for i = 1, #str, 1 do
      hash = hash*a+string.byte(str,i);
      hash = math.fmod(hash, 65535)
      a = a*b;
      a = math.fmod(a, 65535)
   end
   return hash;
end

_Urwigo.DaysInMonth = {
	31,
	28,
	31,
	30,
	31,
	30,
	31,
	31,
	30,
	31,
	30,
	31,
}

_Urwigo_Date_IsLeapYear = function(year)
	if year % 400 == 0 then
		return true
	elseif year% 100 == 0 then
		return false
	elseif year % 4 == 0 then
		return true
	else
		return false
	end
end

_Urwigo.Date_DaysInMonth = function(year, month)
	if month ~= 2 then
		return _Urwigo.DaysInMonth[month];
	else
		if _Urwigo_Date_IsLeapYear(year) then
			return 29
		else
			return 28
		end
	end
end

_Urwigo.Date_DayInYear = function(t)
	local res = t.day
	for month = 1, t.month - 1 do
		res = res + _Urwigo.Date_DaysInMonth(t.year, month)
	end
	return res
end

_Urwigo.Date_HourInWeek = function(t)
	return t.hour + (t.wday-1) * 24
end

_Urwigo.Date_HourInMonth = function(t)
	return t.hour + (t.day-1) * 24
end

_Urwigo.Date_HourInYear = function(t)
	return t.hour + (_Urwigo.Date_DayInYear(t) - 1) * 24
end

_Urwigo.Date_MinuteInDay = function(t)
	return t.min + t.hour * 60
end

_Urwigo.Date_MinuteInWeek = function(t)
	return t.min + t.hour * 60 + (t.wday-1) * 1440;
end

_Urwigo.Date_MinuteInMonth = function(t)
	return t.min + t.hour * 60 + (t.day-1) * 1440;
end

_Urwigo.Date_MinuteInYear = function(t)
	return t.min + t.hour * 60 + (_Urwigo.Date_DayInYear(t) - 1) * 1440;
end

_Urwigo.Date_SecondInHour = function(t)
	return t.sec + t.min * 60
end

_Urwigo.Date_SecondInDay = function(t)
	return t.sec + t.min * 60 + t.hour * 3600
end

_Urwigo.Date_SecondInWeek = function(t)
	return t.sec + t.min * 60 + t.hour * 3600 + (t.wday-1) * 86400
end

_Urwigo.Date_SecondInMonth = function(t)
	return t.sec + t.min * 60 + t.hour * 3600 + (t.day-1) * 86400
end

_Urwigo.Date_SecondInYear = function(t)
	return t.sec + t.min * 60 + t.hour * 3600 + (_Urwigo.Date_DayInYear(t)-1) * 86400
end
"
                ));

            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Inlined modules --"));
            int moduleOffset = context.Statements.Count;


            // user directives (including those injected with views)
            if (!String.IsNullOrEmpty(UserDirectives))
            {
                context.Statements.Add(new LuaSnippetStatement());
                context.Statements.Add(new LuaLineComment(" Begin user directives --"));
                context.Statements.Add(new LuaSnippetStatement(context.UserCodeProcessor.ProcessStatementsString(UserDirectives)));
                context.Statements.Add(new LuaLineComment(" End user directives --"));
            }

            context.Statements.Add(new LuaSnippetStatement());



            context.AddConstructor(
                this,
                new LuaFunctionCallExpression(
                    new LuaMemberExpression(
                        new LuaName("Wherigo"), 
                        new LuaName("ZCartridge")),
                    null));

            List<LuaStatement> startStatements = new List<LuaStatement>();
            List<LuaStatement> resumeStatements = new List<LuaStatement>();
            var timerList = new List<WigoTimer>(m_timers);
            if (ProtectEmulator && !context.DisableProtection)
            {
                context.GetStatements(startStatements, GenerateCheatTest(context, new EmulatorTestExpressionAction(), ProtectEmulatorText));
            }

            
            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Media --"));
            ExportLuaGeneric(context, m_media);
            // cartridge info
            context.Statements.Add(new LuaLineComment(" Cartridge Info --"));
            context.Statements.Add(new LuaSnippetStatement(String.Format(CultureInfo.InvariantCulture,
                @"{0}.Id=""{1:D}""
{0}.Name={2}
{0}.Description={3}
{0}.Visible=true
{0}.Activity=""{4}""
{0}.StartingLocationDescription={5}
{0}.StartingLocation = {6}
{0}.Version={8}
{0}.Company={9}
{0}.Author={10}
{0}.BuilderVersion=""URWIGO {13}""
{0}.CreateDate=""{11:G}""
{0}.PublishDate=""1/1/0001 12:00:00 AM""
{0}.UpdateDate=""{12:G}""
{0}.LastPlayedDate=""1/1/0001 12:00:00 AM""
{0}.TargetDevice=""PocketPC""
{0}.TargetDeviceVersion=""0""
{0}.StateId=""1""
{0}.CountryId=""2""
{0}.Complete={14}
{0}.UseLogging={15}
",
context.GetName(this).Name,
context.GetId(this),
context.GetValue(Name ?? "", false),
new LuaValueExpression()
{
    Value = context.ProcessString(Description ?? ""),
    ForceLongString = true
},
Activity,
new LuaValueExpression()
{
    Value = context.ProcessString(StartingLocationDescription ?? ""),
    ForceLongString = true
},
StartingLocation.HasValue ? String.Format(CultureInfo.InvariantCulture, "ZonePoint({0},{1},0)", StartingLocation.Value.Latitude, StartingLocation.Value.Longitude) : "Wherigo.INVALID_ZONEPOINT",
0,
context.GetValue(Version ?? "", false),
context.GetValue(Company ?? "", false),
context.GetValue(Author ?? "", false),
CreateDate.ToString("G", Culture),
UpdateDate.ToString("G", Culture),
Assembly.GetEntryAssembly().GetName().Version, context.GetValue(Complete), context.GetValue(UseLogging))));
            if (Image != null)
            {
                context.Statements.Add(new LuaSnippetStatement(String.Format(
@"{0}.Media={1}
",
context.GetName(this).Name,
context.GetName(Image).Name)));
            }
            if (Icon != null)
            {
                context.Statements.Add(new LuaSnippetStatement(String.Format(
@"{0}.Icon={1}
",
context.GetName(this).Name,
context.GetName(Icon).Name)));
            }

            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Zones --"));
            ExportLuaGeneric(context, m_zones);

            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Characters --"));
            ExportLuaGeneric(context, m_characters);

            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Items --"));
            ExportLuaGeneric(context, m_items);

            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Tasks --"));
            ExportLuaGeneric(context, m_tasks);

            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Cartridge Variables --"));
            // statements for variables field
            foreach (WigoVariable x in m_variables)
            {
                context.Statements.Add(
                    new LuaAssignmentStatement(
                        context.GetName(x),
                        context.GetValue(x.Value)));
            }

            // statements for current objects assignment
            foreach (WigoObjectBase obj in CurrentObjects)
            {
                IWigoCurrentObject cur = (IWigoCurrentObject)obj;
                context.Statements.Add(
                    new LuaAssignmentStatement(
                        context.GetName(cur),
                        context.GetValue(WigoCurrentObject.GetDefaultValueName(cur, context) ?? m_dummyCurrentName)));
            }

            // fields for assigment
            List<LuaFieldObject> fields = new List<LuaFieldObject>();
            fields.AddRange(from variable in m_variables
                            select new LuaFieldObject(
                                context.GetName(variable),
                                context.GetValue(variable.Value)));
            fields.AddRange(from current in CurrentObjects.Cast<IWigoCurrentObject>()
                            select new LuaFieldObject(
                                context.GetName(current),
                                context.GetValue(WigoCurrentObject.GetDefaultValueName(current, context) ?? m_dummyCurrentName)));
            context.Statements.Add(new LuaAssignmentStatement(
                new LuaMemberExpression(context.CartridgeIdentifier, new LuaName("ZVariables")),
                new LuaTableConstructorExpression(fields)));

            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Timers --"));
            ExportLuaGeneric(context, timerList);

            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Inputs --"));
            ExportLuaGeneric(context, m_inputs);
            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" WorksWithList for object commands --"));
            foreach (WigoZone x in m_zones)
            {
                x.LuaExport(WigoLuaExportPhase.ExtendedContent, context);
            }
            foreach (WigoCharacter x in m_characters)
            {
                x.LuaExport(WigoLuaExportPhase.ExtendedContent, context);
            }
            foreach (WigoItem x in m_items)
            {
                x.LuaExport(WigoLuaExportPhase.ExtendedContent, context);
            }

            // functions
            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" functions --"));
            context.AddMethod(this, "OnStart", startStatements, StartAction, true);
            context.AddMethod(this, "OnEnd", EndAction, false);
            context.AddMethod(this, "OnRestore", resumeStatements, ResumeAction, true);
            context.AddMethod(this, "OnSync", SaveAction, false);

            foreach (WigoZone x in m_zones)
            {
                x.LuaExport(WigoLuaExportPhase.Functions, context);
            }
            foreach (WigoTask x in m_tasks)
            {
                x.LuaExport(WigoLuaExportPhase.Functions, context);
            }
            foreach (WigoMedia x in m_media)
            {
                x.LuaExport(WigoLuaExportPhase.Functions, context);
            }
            foreach (WigoInput x in m_inputs)
            {
                x.LuaExport(WigoLuaExportPhase.Functions, context);
            }
            foreach (WigoTimer x in timerList)
            {
                x.LuaExport(WigoLuaExportPhase.Functions, context);
            }
            foreach (WigoCharacter x in m_characters)
            {
                x.LuaExport(WigoLuaExportPhase.Functions, context);
            }
            foreach (WigoItem x in m_items)
            {
                x.LuaExport(WigoLuaExportPhase.Functions, context);
            }
            foreach (WigoVariable x in m_variables)
            {
                x.LuaExport(WigoLuaExportPhase.Functions, context);
            }

            m_globalZoneEnterAction.LuaGlobalEventExport(context);
            m_globalZoneExitAction.LuaGlobalEventExport(context);
            m_globalZoneDistantAction.LuaGlobalEventExport(context);
            m_globalZoneProximityAction.LuaGlobalEventExport(context);
            m_globalZoneActiveChangedAction.LuaGlobalEventExport(context);

            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Urwigo functions --"));

            foreach (WigoFunction x in m_functions)
            {
                x.LuaUserExport(context);
            }

            // user functions
            context.Statements.Add(new LuaSnippetStatement());
            context.Statements.Add(new LuaLineComment(" Begin user functions --"));
            if (!String.IsNullOrEmpty(UserFunctions))
            {
                context.Statements.Add(new LuaSnippetStatement(context.UserCodeProcessor.ProcessStatementsString(UserFunctions)));
            }
            context.Statements.Add(new LuaLineComment(" End user functions --"));

            context.Statements.Add(new LuaReturnStatement(context.GetName(this)));

            // post process
            context.Statements.Insert(moduleOffset, 
                new LuaAssignmentStatement(
                    new LuaMemberExpression()
                    {
                        Expression = new LuaName("_Urwigo"),
                        Name = new LuaName("InlineModuleFunc"),
                    },
                    new LuaTableConstructorExpression(context.UserCodeProcessor.ModuleFuncs)));
        }

        private void GenerateAccuracyCheatTest(
            WigoLuaExportContext context,
            List<WigoTimer> timers,
            double accuracy,
            string text,
            params IList<LuaStatement>[] starts)
        {
            // generate test
            WigoTimer timer = new WigoTimer();
            timer.Duration = context.Validated.Rand.NextDouble() * 1.0 + 60;
            timer.Type = WigoTimerType.Countdown;
            foreach (ActionBase x in GenerateCheatTest(
                context,
                new LuaSnippetExpressionAction(
                    new LuaBinaryExpression(
                        new LuaFunctionCallExpression(
                            context.GetMemberObfuscated("Player", "PositionAccuracy", "GetValue"),
                            null,
                            context.GetMemberObfuscated("Player", "PositionAccuracy"),
                            context.GetObfuscatedString("m")),
                        LuaBinaryOperator.Greater,
                        new LuaValueExpression(accuracy))),
                text))
            {
                timer.TickAction.Actions.Add(x);
            }
            timer.Validate(context.Validated);
            timers.Insert(context.Validated.Rand.Next(timers.Count + 1), timer);
            foreach (IList<LuaStatement> x in starts)
            {
                LuaExpressionStatement start = new LuaExpressionStatement(
                    new LuaFunctionCallExpression(
                        context.GetMemberObfuscated(context.GetName(timer), "Start"),
                        null,
                        context.GetName(timer))
                        );
                x.Add(start);
            }
        }

        private IEnumerable<ActionBase> GenerateCheatTest(WigoLuaExportContext context, IExpressionAction condition, string text)
        {
            IfElseAction ifElse = new IfElseAction();
            IfElseBranchAction branch = new IfElseBranchAction()
            {
                Condition = condition,
            };
            branch.Actions.Add(new LuaSnippetAction(context.GenerateDisableCartridge()));

            CompositeAction target;
            if (!String.IsNullOrEmpty(text))
            {
                MessageBoxAction msgbox = new MessageBoxAction()
                {
                    Text = new LuaSnippetExpressionAction(context.GetObfuscatedString(context.ProcessString(text))),
                };
                branch.Actions.Add(msgbox);

                target = msgbox.ButtonClickedAction;
            }
            else
            {
                target = branch;
            }

            target.Actions.Add(new LuaSnippetAction(
                new LuaExpressionStatement(
                    new LuaFunctionCallExpression( context.GetMemberObfuscated("Wherigo", "Command"),
                        null,
                        context.GetObfuscatedString("SaveClose")))));
            branch.Actions.Add(new LuaSnippetAction(new LuaReturnStatement()));


            ifElse.AddAction(branch);
            yield return ifElse;
        }

        private void ExportLuaGeneric(WigoLuaExportContext context, System.Collections.IEnumerable objects)
        {
            foreach (WigoObjectBase x in objects)
            {
                x.LuaExport(WigoLuaExportPhase.Declaration, context);
                x.LuaExport(WigoLuaExportPhase.Content, context);
            }
        }


        public string GetCartridgeDirectory()
        {
            if (m_filename != null)
            {
                return Path.GetDirectoryName(Path.GetFullPath(m_filename));
            }
            else
            {
                return null;
            }
        }

        public string GetRelativeFilename(string filename)
        {
            string directory = GetCartridgeDirectory();
            if (directory == null)
            {
                return filename;
            }
            else
            {
                return Path.Combine(directory, filename);
            }
        }

        /// <summary>
        /// Open wherigo cartridge from any file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static WigoCartridge Open(string filename)
        {
            XSerializer serializer = new XSerializer();
            XDocument doc;
            using (StreamReader input = new StreamReader(filename))
            {
                doc = XDocument.Load(input);
            }
            WigoCartridge cartridge = (WigoCartridge)serializer.Deserialize(doc.Root);
            cartridge.Filename = filename;
            return cartridge;
        }

        private static string ExtractUserCode(LuaChunk chunk, string beginComment, string endComment)
        {
            StringBuilder builder = new StringBuilder();
            bool insideUserCode = false;
            foreach (LuaStatement stat in chunk.Statements)
            {
                LuaComment comm = stat as LuaComment;
                if (comm != null)
                {
                    if (comm.Text == beginComment)
                    {
                        insideUserCode = true;
                        continue;
                    }
                    if (comm.Text == endComment)
                    {
                        break;
                    }
                }
                if (insideUserCode)
                {
                    builder.AppendLine(stat.ToString());
                }
            }
            return builder.ToString();
        }

        private static string ExtractLines(string original, string startLine, string endLine, out string extracted)
        {
            StringReader reader = new StringReader(original);
            StringWriter writer = new StringWriter();
            StringWriter extractedWriter = new StringWriter();
            bool copy = false;
            while (true)
            {
                string line = reader.ReadLine();
                if (line == null)
                {
                    break;
                }
                if (line == startLine)
                {
                    copy = true;
                    writer.WriteLine();
                    continue;
                }
                else if (line == endLine)
                {
                    copy = false;
                    writer.WriteLine();
                    continue;
                }
                else if (copy)
                {
                    extractedWriter.WriteLine(line);
                    writer.WriteLine();
                    continue;
                }
                else
                {
                    writer.WriteLine(line);
                }
            }
            extracted = extractedWriter.GetStringBuilder().ToString();
            return writer.GetStringBuilder().ToString();
        }

        public void ImportWherigoBuilderCartridge(string filename)
        {
            string directory = Path.GetDirectoryName(filename);
            string text = File.ReadAllText(filename);
            
            // directives
            text = ExtractLines(
                text,
                "-- #Author Directives Go Here# --",
                "-- #End Author Directives# --",
                out var userDirectives);
            UserDirectives = userDirectives;

            // functions
            text = ExtractLines(
                text,
                "-- #Author Functions Go Here# --",
                "-- #End Author Functions# --",
                out var userFunctions);
            UserFunctions = userFunctions;

            // constructors
            ExtractLines(
                text,
                "------Builder Generated callbacks, Do not Edit, this will be overwritten------",
                "------End Builder Generated callbacks, Do not Edit, this will be overwritten------",
                out var builderConstructors);

            CartridgeContext dbContext = new CartridgeContext();
            dbContext.LoadString(directory, text);

            // import resulting object graph
            Dictionary<Guid, ZObject> lookupZObject = new Dictionary<Guid, ZObject>();
            Dictionary<Guid, WigoObjectBase> lookupObject = new Dictionary<Guid, WigoObjectBase>();
            Media.Clear();
            Zones.Clear();
            Items.Clear();
            Characters.Clear();
            Variables.Clear();
            Tasks.Clear();
            Inputs.Clear();
            Timers.Clear();
            Player = new WigoPlayer();
            Environment = new WigoEnvironment();

            // media
            foreach (LuaField field in dbContext)
            {
                if (field.Value is Media)
                {
                    Media zMedia = (Media)field.Value;
                    WigoMedia media = new WigoMedia();

                    // media type
                    WigoMediaType? detectedMediaType = null;
                    foreach (MediaResource res in from x in zMedia.Resources
                                                  select x.Value)
                    {
                        if (detectedMediaType == null)
                        {
                            detectedMediaType = WigoMedia.GetMediaType(res.Filename);
                        }
                        WigoResource resource = new WigoResource();
                        WigoResourceDirectives directives = WigoResourceDirectives.None;
                        foreach (object directive in from x in res.Directives
                                              select x.Value)
                        {
                            if (directive is string)
                            {
                                switch ((string)directive)
                                {
                                    case "NoResize":
                                        directives |= WigoResourceDirectives.NoResize;
                                        break;
                                }
                            }
                        }
                        resource.Directives = directives;
                        resource.Filename = Path.Combine(directory, res.Path);
                        media.Resources.Add(resource);
                    }
                    if (detectedMediaType == null)
                    {
                        detectedMediaType = WigoMediaType.Image;
                    }

                    media.Identifier = (string)field.Key;

                    media.Name = zMedia.Name;
                    media.Description = zMedia.Description;
                    media.AltText = zMedia.AltText;
                    media.Type = detectedMediaType.Value;

                    Media.Add(media);
                    lookupObject.Add(zMedia.Id, media);
                    lookupZObject.Add(zMedia.Id, zMedia);
                }
            }
            // others
            foreach (LuaField field in dbContext)
            {
                WigoObjectBase newObject = null;
                if (field.Value is Cartridge)
                {
                    Cartridge zCartridge = (Cartridge)field.Value;

                    newObject = this;

                    Complete = zCartridge.Complete;
                    Activity = zCartridge.Activity;
                    Author = zCartridge.Author;
                    Company = zCartridge.Company;
                    Complete = zCartridge.Complete;
                    CreateDate = DateTime.ParseExact(zCartridge.CreateDate, "G", Culture);
                    StartingLocation = zCartridge.StartingLocation == null ? default(WigoCoordinate?) : new WigoCoordinate(zCartridge.StartingLocation.X, zCartridge.StartingLocation.Y);
                    StartingLocationDescription = zCartridge.StartingLocationDescription;
                    UpdateDate = DateTime.ParseExact(zCartridge.UpdateDate, "G", Culture);
                    UseLogging = zCartridge.UseLogging;
                    Version = zCartridge.Version;
                    Visible = zCartridge.Visible;

                }
                else if (field.Value is LuaModel.Zone)
                {
                    LuaModel.Zone zone = (LuaModel.Zone)field.Value;

                    WigoZone newZone = new WigoZone();
                    newObject = newZone;
                    newZone.Active = zone.Active;
                    if (zone.DistanceRange.Value != -1)
                    {
                        newZone.DistanceRange = new WigoDistance(zone.DistanceRange.Value, zone.DistanceRange.Unit);
                    }
                    else
                    {
                        // infinite
                        newZone.DistanceRange = null;
                    }
                    newZone.ProximityRange = new WigoDistance(zone.ProximityRange.Value, zone.ProximityRange.Unit);
                    newZone.ShowObjects = zone.ShowObjects;
                    newZone.OriginalPoint = new WigoCoordinate(zone.OriginalPoint.X, zone.OriginalPoint.Y);
                    foreach (LuaField point in zone.Points)
                    {
                        LuaModel.ZonePoint zonePoint = (LuaModel.ZonePoint)point.Value;
                        newZone.Points.Add(new WigoCoordinate(zonePoint.X, zonePoint.Y));
                    }
                    Zones.Add(newZone);
                }
                else if (field.Value is LuaModel.Item)
                {
                    LuaModel.Item item = (LuaModel.Item)field.Value;

                    WigoItem newItem = new WigoItem();
                    newObject = newItem;
                    newItem.Locked = item.Locked;
                    newItem.Opened = item.Opened;
                    Items.Add(newItem);
                }
                else if (field.Value is LuaModel.Character)
                {
                    LuaModel.Character character = (LuaModel.Character)field.Value;

                    WigoCharacter newCharacter = new WigoCharacter();
                    newObject = newCharacter;
                    newCharacter.Gender = character.Gender;
                    Characters.Add(newCharacter);
                }
                else if (field.Value is LuaModel.Task)
                {
                    LuaModel.Task zTask = (LuaModel.Task)field.Value;

                    WigoTask newTask = new WigoTask();
                    newObject = newTask;
                    newTask.Active = zTask.Active;
                    newTask.Complete = zTask.Complete;
                    newTask.CorrectState = zTask.CorrectState;
                    Tasks.Add(newTask);
                }
                else if (field.Value is LuaModel.Input)
                {
                    LuaModel.Input input = (LuaModel.Input)field.Value;

                    WigoInput newInput = new WigoInput();
                    newInput.InputType = input.InputType;
                    newInput.Text = input.Text;
                    if (input.Choices != null)
                    {
                        foreach (LuaField choice in input.Choices)
                        {
                            newInput.Choices.Add((string)choice.Value);
                        }
                    }
                    newObject = newInput;

                    Inputs.Add(newInput);
                }
                else if (field.Value is LuaModel.Timer)
                {
                    LuaModel.Timer luaTimer = (LuaModel.Timer)field.Value;

                    WigoTimer newTimer = new WigoTimer();
                    newTimer.Type = luaTimer.Type;
                    newTimer.Duration = luaTimer.Duration;
                    newObject = newTimer;

                    Timers.Add(newTimer);
                }
                else
                {
                    continue;
                }

                if (field.Value is LuaModel.VisibleObject && newObject != null)
                {
                    LuaModel.VisibleObject zVisible = (LuaModel.VisibleObject)field.Value;
                    WigoVisibleObject newVisible = newObject as WigoVisibleObject;
                    if (newVisible != null)
                    {
                        WigoObjectBase media;
                        WigoObjectBase icon;
                        lookupObject.TryGetValue(zVisible.Media != null ? zVisible.Media.Id : Guid.Empty, out media);
                        lookupObject.TryGetValue(zVisible.Icon != null ? zVisible.Icon.Id : Guid.Empty, out icon);
                        newVisible.Image = (WigoMedia)media;
                        newVisible.Icon = (WigoMedia)icon;
                        newVisible.Visible = zVisible.Visible;
                    }
                }
                if (field.Value is LuaModel.ZObject)
                {
                    LuaModel.ZObject zObject = (LuaModel.ZObject)field.Value;
                    WigoObject newObjectBase = newObject as WigoObject;
                    if (newObjectBase != null)
                    {
                        newObjectBase.Description = zObject.Description;
                        newObjectBase.Name = zObject.Name;
                    }
                    newObject.Identifier = (string)field.Key;
                    lookupObject.Add(zObject.Id, newObject);
                    lookupZObject.Add(zObject.Id, zObject);
                }
            }
            foreach (LuaField field in dbContext.BuilderVar)
            {
                LuaModel.Variable zVariable = (LuaModel.Variable)field.Value;

                WigoVariable variable = new WigoVariable();
                variable.Name = zVariable.Name;
                variable.Description = zVariable.Description;
                variable.Identifier = (string)field.Key;
                variable.Value = dbContext.GetValue(field.Key);
                variable.Type = zVariable.Type;

                lookupZObject.Add(zVariable.Id, zVariable);
                lookupObject.Add(zVariable.Id, variable);

                Variables.Add(variable);
            }

            // second pass - object references and commands
            foreach (var x in lookupObject)
            {
                if (x.Value is IWigoInventoryObject)
                {
                    IWigoInventoryObject inventory = (IWigoInventoryObject)x.Value;
                    ZoneObject item = (ZoneObject)lookupZObject[x.Key];
                    if (item.Container != null)
                    {
                        inventory.ObjectLocation = new WigoObjectLocation(
                            item.Container is PlayerObject ? Player : (IWigoContainer)lookupObject[item.Container.Id],
                            item.ObjectLocation == null ? default(WigoCoordinate?) : new WigoCoordinate(item.ObjectLocation.X, item.ObjectLocation.Y));
                    }
                }
                if (x.Value is IWigoCommandable)
                {
                    IWigoCommandable commandable = (IWigoCommandable)x.Value;
                    ICommands commands = (ICommands)lookupZObject[x.Key];
                    if (commands.Commands != null)
                    {
                        foreach (LuaField field in commands.Commands)
                        {
                            Command command = (Command)field.Value;
                            WigoCommand newCommand = new WigoCommand();
                            newCommand.Identifier = (string)field.Key;
                            newCommand.Name = command.Text;
                            newCommand.Enabled = command.Enabled;
                            newCommand.EmptyTargetListText = command.EmptyTargetListText;
                            if (!command.CmdWith)
                            {
                                newCommand.Targets = WigoCommandTargets.None;
                            }
                            else if (command.WorksWithAll)
                            {
                                newCommand.Targets = WigoCommandTargets.AllObjects;
                            }
                            else
                            {
                                newCommand.Targets = WigoCommandTargets.List;
                            }
                            if (command.WorksWithListIds != null)
                            {
                                foreach (LuaField listPart in command.WorksWithListIds)
                                {
                                    Guid targetId = new Guid((string)listPart.Value);
                                    WigoObjectBase wigoObject;
                                    if (lookupObject.TryGetValue(targetId, out wigoObject))
                                    {
                                        newCommand.WorksWith.Add(wigoObject);
                                    }
                                }
                            }
                            commandable.Commands.Add(newCommand);
                        }
                    }
                }
            }

            // convert Lua code into object structure
            CodeConverter converter = new CodeConverter(dbContext, 
                new WigoObjectBase[] { Player, Environment },
                lookupObject.Values);
            foreach (var x in lookupObject)
            {
                if (x.Value is WigoZone)
                {
                    WigoZone wigoZone = (WigoZone)x.Value;
                    LuaModel.Zone zone = (LuaModel.Zone)lookupZObject[x.Key];

                    converter.ConvertEvent(wigoZone.EnterAction, zone.OnEnter);
                    converter.ConvertEvent(wigoZone.ExitAction, zone.OnExit);
                    converter.ConvertEvent(wigoZone.DistantAction, zone.OnDistant);
                    converter.ConvertEvent(wigoZone.ProximityAction, zone.OnProximity);
                    converter.ConvertEvent(wigoZone.ActiveChangedAction, zone.OnSetActive);
                }
                else if (x.Value is WigoItem)
                {
                    WigoItem wigoItem = (WigoItem)x.Value;
                    LuaModel.Item item = (LuaModel.Item)lookupZObject[x.Key];

                    converter.ConvertEvent(wigoItem.ClickAction, item.OnClick);
                }
                else if (x.Value is WigoCharacter)
                {
                    WigoCharacter wigoCharacter = (WigoCharacter)x.Value;
                    LuaModel.Character character = (LuaModel.Character)lookupZObject[x.Key];

                    converter.ConvertEvent(wigoCharacter.ClickAction, character.OnClick);
                }
                else if (x.Value is WigoInput)
                {
                    WigoInput wigoInput = (WigoInput)x.Value;
                    LuaModel.Input input = (LuaModel.Input)lookupZObject[x.Key];

                    converter.ConvertEvent(wigoInput.GetInputAction, input.OnGetInput);
                }
                else if (x.Value is WigoTimer)
                {
                    WigoTimer timer = (WigoTimer)x.Value;
                    LuaModel.Timer luaTimer = (LuaModel.Timer)lookupZObject[x.Key];

                    converter.ConvertEvent(timer.StartAction, luaTimer.OnStart);
                    converter.ConvertEvent(timer.StopAction, luaTimer.OnStop);
                    converter.ConvertEvent(timer.TickAction, luaTimer.OnTick);
                }
                else if (x.Value is WigoTask)
                {
                    WigoTask task = (WigoTask)x.Value;
                    LuaModel.Task zTask = (LuaModel.Task)lookupZObject[x.Key];

                    converter.ConvertEvent(task.ActiveChangedAction, zTask.OnSetActive);
                    converter.ConvertEvent(task.CompleteChangedAction, zTask.OnSetComplete);
                    converter.ConvertEvent(task.CorrectStateChangedAction, zTask.OnSetCorrectState);
                    converter.ConvertEvent(task.ClickAction, zTask.OnClick);
                }
                else if (x.Value is WigoCartridge)
                {
                    WigoCartridge cartridge = (WigoCartridge)x.Value;
                    LuaModel.Cartridge zCartridge = (LuaModel.Cartridge)lookupZObject[x.Key];

                    converter.ConvertEvent(cartridge.StartAction, zCartridge.OnStart);
                    converter.ConvertEvent(cartridge.EndAction, zCartridge.OnEnd);
                    converter.ConvertEvent(cartridge.ResumeAction, zCartridge.OnRestore);
                    converter.ConvertEvent(cartridge.SaveAction, zCartridge.OnSync);
                }

                if (x.Value is IWigoCommandable)
                {
                    IWigoCommandable commandable = (IWigoCommandable)x.Value;
                    ICommands zCommandable = (ICommands)lookupZObject[x.Key];
                    ILuaContext zContext = (ILuaContext)zCommandable;

                    foreach (WigoCommand command in commandable.Commands)
                    {
                        LuaFunction overrideFunction = (LuaFunction)zContext.GetValue("On" + command.Identifier);
                        converter.ConvertEvent(command.ExecuteAction, overrideFunction);
                    }
                }
            }

            StringBuilder removedCodeBuilder = new StringBuilder();
            removedCodeBuilder.AppendLine("-----------------------------------------------------------------------------------------------");
            removedCodeBuilder.AppendLine("-- URWIGO: Following code is imported from the Wherigo Builder cartridge.");
            removedCodeBuilder.AppendLine("-- It is only neccessary if the cartridge uses Author functions that use message box callbacks.");
            removedCodeBuilder.AppendLine("-- Otherwise it can be removed.");
            removedCodeBuilder.AppendFormat("{0}.MsgBoxCBFuncs = {{}}", Identifier).AppendLine();
            removedCodeBuilder.AppendLine(builderConstructors);
            removedCodeBuilder.AppendLine("-----------------------------------------------------------------------------------------------");
            removedCodeBuilder.AppendLine("-- URWIGO: Here follow imported Author functions");
            removedCodeBuilder.AppendLine(UserFunctions);
            UserFunctions = removedCodeBuilder.ToString();
        }

        public string FindFileRequire(string moduleName)
        {
            string currentDir = GetCartridgeDirectory();

            string templates = InlineRequireLuaPath.Replace("?", moduleName);
            foreach (string template in templates.Split(new []{';'}, StringSplitOptions.RemoveEmptyEntries))
            {
                string trim = template.Trim();
                string path = currentDir == null ? trim : Path.Combine(currentDir, trim);
                try
                {
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
                catch (IOException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (FormatException)
                {
                }
            }
            return null;
        }

        private class CopyPackager : IWigoExportPackager
        {
            private string m_directory;
            private WigoCartridge m_cartridge;

            public CopyPackager(WigoCartridge cartridge, string directory)
            {
                this.m_cartridge = cartridge;
                m_directory = directory;
                Directory.CreateDirectory(directory);
            }

            public void PackageFile(string name, string filename)
            {
                File.Copy(m_cartridge.GetRelativeFilename(filename), Path.Combine(m_directory, name));
            }

            public void PackageText(string name, string contents, Encoding encoding)
            {
                File.WriteAllText(Path.Combine(m_directory, name), contents, encoding);
            }
        }

        private class ZipPackager : IWigoExportPackager
        {
            private ZipOutputStream m_output;
            private WigoCartridge m_cartridge;

            public ZipPackager(WigoCartridge cartridge, ZipOutputStream output)
            {
                this.m_cartridge = cartridge;
                this.m_output = output;
            }

            private void AddEntry(string name)
            {
                var entry = new ZipEntry(name);
                entry.DateTime = DateTime.Now;
                m_output.PutNextEntry(entry);
            }

            public void PackageFile(string name, string filename)
            {
                AddEntry(name);
                var buffer = new byte[4096];
                using (var file = File.OpenRead(m_cartridge.GetRelativeFilename(filename)))
                {
                    int read;
                    do
                    {
                        read = file.Read(buffer, 0, buffer.Length);
                        m_output.Write(buffer, 0, read);
                    } while (read > 0);
                }
            }

            public void PackageText(string name, string contents, Encoding encoding)
            {
                AddEntry(name);
                var text = new StreamWriter(m_output, encoding);
                text.Write(contents);
                text.Flush();
            }
        }

        private class LuaStringObfuscator : IWigoStringEncoder
        {
            private byte[] m_encodeTable;
            private string m_decodeTableExpression;
            private Encoding m_encoding;

            public string DecodeFunctionName { get; set; }

            public LuaStringObfuscator(Random rand, Encoding encoding)
            {
                m_encodeTable = new byte[127];
                byte[] decode = new byte[127];
                for (int t = 1; t <= 127; t++)
                {
                    m_encodeTable[t - 1] = (byte)t;
                }
                m_encodeTable.ShuffleInplace(rand);
                for (int t = 1; t <= 127; t++)
                {
                    decode[m_encodeTable[t - 1] - 1] = (byte)(t - 1);
                }
                StringBuilder decodeTableBuilder = new StringBuilder();
                decodeTableBuilder.Append('"');
                foreach (byte x in decode)
                {
                    decodeTableBuilder.AppendFormat(@"\{0:000}", x);
                }
                decodeTableBuilder.Append('"');
                m_decodeTableExpression = decodeTableBuilder.ToString();
                m_encoding = encoding;
            }

            public LuaExpression EncodeString(string text)
            {
                if (text.Length == 0)
                {
                    return new LuaValueExpression("");
                }
                StringBuilder builder = new StringBuilder();
                builder.Append('"');
                string preEncode = WigoHelpers.PreEncodeString(text);

                byte[] bytes = new byte[10];
                for (int i = 0; i < preEncode.Length; i++)
                {
                    char c = preEncode[i];
                    if (c <= 127)
                    {
                        builder.AppendFormat(@"\{0:000}", m_encodeTable[c]);
                    }
                    else
                    {
                        int len = m_encoding.GetBytes(preEncode, i, 1, bytes, 0);
                        for (int k = 0; k < len; k++)
                        {
                            builder.AppendFormat(@"\{0:000}", bytes[k]);
                        }
                    }
                }
                builder.Append('"');
                return new LuaFunctionCallExpression(
                    new LuaName(DecodeFunctionName),
                    null,
                    new LuaExpression[]
                            {
                                new LuaSnippetExpression(builder.ToString())
                            });
            }

            public void AddDecodeFunction(WigoLuaExportContext context)
            {
                var statement = new LuaSnippetStatement(
@"function " + DecodeFunctionName + @"(str)
	local res = """"
    local dtable = " + new LuaSnippetExpression(m_decodeTableExpression) + @"
	for i=1, #str do
        local b = str:byte(i)
        if b > 0 and b <= 0x7F then
	        res = res .. string.char(dtable:byte(b))
        else
            res = res .. string.char(b)
        end
	end
	return res
end"
                    );
                context.Statements.Add(statement);
            }
        }
    }


    
}
