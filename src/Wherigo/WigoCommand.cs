using System;
using System.Linq;
using System.Windows;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Represents a command of a zone, an item or a character that the player can execute, alone or on a target.
    /// </summary>
    public class WigoCommand : WigoObject
    {
        /// <summary>
        /// Identifies the Enabled dependency property.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.Register("Enabled", typeof(bool), typeof(WigoCommand), new PropertyMetadata(true, UndoManager.DependencyPropertyChanged));

        /// <summary>
        /// Identifies the EmptyTargetListText dependency property.
        /// </summary>
        public static readonly DependencyProperty EmptyTargetListTextProperty = DependencyProperty.Register("EmptyTargetListText", typeof(string), typeof(WigoCommand), new PropertyMetadata(null, UndoManager.DependencyPropertyChanged));

        /// <summary>
        /// Identifies the Targets dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetsProperty = DependencyProperty.Register("Targets", typeof(WigoCommandTargets), typeof(WigoCommand), new PropertyMetadata(WigoCommandTargets.None, UndoManager.DependencyPropertyChanged));

        /// <summary>
        /// Kept even when Targets is not List, so switching Targets back to List restores the
        /// earlier list.
        /// </summary>
        private WigoObjectCollection<WigoObjectBase> m_worksWith = new WigoObjectCollection<WigoObjectBase>();
        private EventAction m_executeAction;

        /// <summary>
        /// Creates a new command.
        /// </summary>
        public WigoCommand()
        {
            // Set through the property so that the action gets this command as its owner from the
            // start.
            ExecuteAction = new EventAction();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the player can execute the command.
        /// </summary>
        [WigoCodeProperty]
        public bool Enabled
        {
            get { return (bool)GetValue(EnabledProperty); }
            set { SetValue(EnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text shown when the command has no target to work with.
        /// </summary>
        public string EmptyTargetListText
        {
            get { return (string)GetValue(EmptyTargetListTextProperty); }
            set { SetValue(EmptyTargetListTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets which objects the command works with.
        /// </summary>
        public WigoCommandTargets Targets
        {
            get { return (WigoCommandTargets)GetValue(TargetsProperty); }
            set { SetValue(TargetsProperty, value); }
        }

        /// <summary>
        /// Gets the objects the command works with when Targets is List.
        /// </summary>
        public WigoObjectCollection<WigoObjectBase> WorksWith
        {
            get { return m_worksWith; }
        }

        /// <summary>
        /// Gets the actions executed when the player executes the command.
        /// </summary>
        public EventAction ExecuteAction
        {
            get { return m_executeAction; }
            private set
            {
                m_executeAction = value;
                // Every action assigned here, including one read from a file, is owned by this
                // command.
                value.SetOwner(this, Localization.Controls.Command_Name);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the command works with the given object.
        /// </summary>
        public bool HasTarget(WigoObjectBase target)
        {
            // None, and any value not listed here, means the command works with no object.
            switch (Targets)
            {
                case WigoCommandTargets.AllObjects:
                    return true;
                case WigoCommandTargets.List:
                    return m_worksWith.Contains(target);
                default:
                    return false;
            }
        }

        public override void Validate(WigoValidationContext context)
        {
            // The identifier is "cmd" followed by the name and must be unique within the parent; a
            // null Name gives just "cmd".
            context.ValidateIdentifier(Parent, this, "cmd" + Name);
            base.Validate(context);
            context.ValidateAction(this, ExecuteAction);
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue("Enabled", Enabled);
            info.AddValue("Targets", Targets);
            info.AddValue("EmptyTargetListText", EmptyTargetListText);
            info.AddValues("WorksWith", m_worksWith);
            info.AddValue("ExecuteAction", ExecuteAction);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            Enabled = info.GetValue<bool>("Enabled");
            Targets = info.GetValue<WigoCommandTargets>("Targets");
            EmptyTargetListText = info.GetValue<string>("EmptyTargetListText");
            // Appends rather than replaces, so this expects an empty list, as on a new command.
            m_worksWith.AddRange(info.GetValues("WorksWith"));
            // Goes through the private setter so that the read action is owned by this command.
            ExecuteAction = info.GetValue<EventAction>("ExecuteAction");
        }

        /// <summary>
        /// Fills the fields of the Wherigo.ZCommand table that declares the command.
        /// </summary>
        public void GetLuaTableFields(WigoLuaExportContext context, LuaTableConstructorExpression table)
        {
            // A null Name or EmptyTargetListText is written as an empty string rather than
            // omitted.
            table.Fields.Add(new LuaName("Text"), context.GetValue(Name ?? ""));
            // CmdWith is true for both List and AllObjects; only AllObjects also sets
            // WorksWithAll. For List, the objects themselves are set in the ExtendedContent phase.
            table.Fields.Add(new LuaName("CmdWith"), new LuaValueExpression(Targets != WigoCommandTargets.None));
            table.Fields.Add(new LuaName("WorksWithAll"), new LuaValueExpression(Targets == WigoCommandTargets.AllObjects));
            table.Fields.Add(new LuaName("Enabled"), new LuaValueExpression(Enabled));
            table.Fields.Add(new LuaName("EmptyTargetListText"), context.GetValue(EmptyTargetListText ?? ""));
        }

        public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
        {
            base.LuaExport(phase, context);

            switch (phase)
            {
                case WigoLuaExportPhase.ExtendedContent:
                    // The list holds the Lua names of the targets, not their values.
                    if (Targets == WigoCommandTargets.List)
                        context.AddSetProperty(this, "WorksWithList", new LuaTableConstructorExpression(
                            m_worksWith.Select(x => context.GetName(x))));
                    break;

                case WigoLuaExportPhase.Functions:
                    // The handler is added to the parent and named "On" plus the command's Lua
                    // name. It takes the chosen object as "target".
                    AddHandler(context, Parent, "On" + context.GetName(this).Name, ExecuteAction, null, false, new LuaName("target"));
                    break;
            }
        }
    }

    /// <summary>
    /// Represents the commands of a zone, an item or a character.
    /// </summary>
    public class WigoCommandCollection : WigoObjectCollection<WigoCommand>
    {
        /// <summary>
        /// Becomes the parent of every command added to this collection.
        /// </summary>
        private WigoVisibleCommandableContainer m_owner;

        /// <summary>
        /// Creates the command collection of the given object.
        /// </summary>
        public WigoCommandCollection(WigoVisibleCommandableContainer owner)
        {
            m_owner = owner;
        }

        protected override void OnAttached(WigoCommand item)
        {
            base.OnAttached(item);
            item.SetParent(m_owner);
        }

        protected override void OnDetached(WigoCommand item)
        {
            base.OnDetached(item);
            // A removed command no longer points to its former owner.
            item.SetParent(null);
        }
    }
}
