/*
 * Models a Wherigo task with three states, Active, Complete and CorrectState, plus four event
 * actions fired when those states change or the task is clicked. Validate checks each action, and
 * XWrite and XRead save and load the states and actions by key. LuaExport emits the task as a
 * Wherigo.ZTask in three phases: the constructor in the declaration phase, the three states in the
 * content phase, and the OnSetActive, OnSetComplete, OnSetCorrectState and OnClick handlers in the
 * functions phase. WigoCurrentTask stands for the task that is current at run time. It skips the
 * saved fields and checks only its identifier.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Serialization;
using LorroRex.LuaParser.Dom;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Task class
    /// </summary>
    public class WigoTask : WigoVisibleObject
    {
        #region Properties

        /// <summary>
        /// Gets or sets the active value
        /// </summary>
        [WigoCodeProperty]
        public bool Active
        {
            get { return (bool)GetValue(ActiveProperty); }
            set { SetValue(ActiveProperty, value); }
        }
        /// <summary>
        /// Gets or sets the complete value
        /// </summary>
        [WigoCodeProperty]
        public bool Complete
        {
            get { return (bool)GetValue(CompleteProperty); }
            set { SetValue(CompleteProperty, value); }
        }
        /// <summary>
        /// Gets or sets the correct state value
        /// </summary>
        [WigoCodeProperty]
        public WigoTaskCorrectness CorrectState
        {
            get { return (WigoTaskCorrectness)GetValue(CorrectStateProperty); }
            set { SetValue(CorrectStateProperty, value); }
        }

        public EventAction ActiveChangedAction
        {
            get { return m_activeChangedAction; }
            // Setting an action also calls SetOwner with the matching resource label. The other
            // three actions follow the same pattern, each with its own label.
            private set
            {
                m_activeChangedAction = value;
                value.SetOwner(this, WherigoRes.Task_ActiveChanged);
            }
        }

        public EventAction CompleteChangedAction
        {
            get { return m_completeChangedAction; }
            private set
            {
                m_completeChangedAction = value;
                value.SetOwner(this, WherigoRes.Task_CompleteChanged);
            }
        }

        public EventAction CorrectStateChangedAction
        {
            get { return m_correctStateChangedAction; }
            private set
            {
                m_correctStateChangedAction = value;
                value.SetOwner(this, WherigoRes.Task_CorrectStateChanged);
            }
        }

        public EventAction ClickAction
        {
            get { return m_clickAction; }
            private set
            {
                m_clickAction = value;
                value.SetOwner(this, WherigoRes.Task_Click);
            }
        }

        #endregion
        #region Fields

        /// <summary>
        /// Active and Complete default to false and CorrectState to None, so a new task exports
        /// these values unless they are changed.
        /// </summary>
        public static readonly DependencyProperty ActiveProperty
            = DependencyProperty.Register("Active", typeof(bool), typeof(WigoTask), new PropertyMetadata(false));
        public static readonly DependencyProperty CompleteProperty
            = DependencyProperty.Register("Complete", typeof(bool), typeof(WigoTask), new PropertyMetadata(false));
        public static readonly DependencyProperty CorrectStateProperty
            = DependencyProperty.Register("CorrectState", typeof(WigoTaskCorrectness), typeof(WigoTask), new PropertyMetadata(WigoTaskCorrectness.None));

        /// <summary>
        /// Backing fields, assigned in this class only through the private setters, so ownership is
        /// registered on each assignment.
        /// </summary>
        private EventAction m_activeChangedAction;
        private EventAction m_completeChangedAction;
        private EventAction m_correctStateChangedAction;
        private EventAction m_clickAction;

        #endregion

        /// <summary>
        /// All four actions exist from construction, so a new task can be validated and exported
        /// before anything is loaded.
        /// </summary>
        public WigoTask()
        {
            ActiveChangedAction = new EventAction();
            CompleteChangedAction = new EventAction();
            CorrectStateChangedAction = new EventAction();
            ClickAction = new EventAction();
        }

        public override void Validate(WigoValidationContext context)
        {
            base.Validate(context);
            context.ValidateAction(this, ActiveChangedAction);
            context.ValidateAction(this, CompleteChangedAction);
            context.ValidateAction(this, CorrectStateChangedAction);
            context.ValidateAction(this, ClickAction);
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue("Active", Active);
            info.AddValue("Complete", Complete);
            info.AddValue("CorrectState", CorrectState);
            info.AddValue("ActiveChangedAction", m_activeChangedAction);
            info.AddValue("CompleteChangedAction", m_completeChangedAction);
            info.AddValue("CorrectStateChangedAction", m_correctStateChangedAction);
            // ClickAction is always written, but XRead treats it as optional.
            info.AddValue("ClickAction", ClickAction);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            Active = info.GetValue<bool>("Active");
            Complete = info.GetValue<bool>("Complete");
            CorrectState = info.GetValue<WigoTaskCorrectness>("CorrectState");
            // The three change actions are read without a presence check and replace the
            // constructor-created ones.
            ActiveChangedAction = info.GetValue<EventAction>("ActiveChangedAction");
            CompleteChangedAction = info.GetValue<EventAction>("CompleteChangedAction");
            CorrectStateChangedAction = info.GetValue<EventAction>("CorrectStateChangedAction");
            // Saved data without a ClickAction entry keeps the empty action created by the
            // constructor.
            if (info.ContainsValue("ClickAction"))
                ClickAction = info.GetValue<EventAction>("ClickAction");
        }

        public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
        {
            base.LuaExport(phase, context);

            switch (phase)
            {
                case WigoLuaExportPhase.Declaration:
                    context.AddConstructor(this,
                        new LuaFunctionCallExpression(
                            new LuaMemberExpression(
                                new LuaName("Wherigo"),
                                new LuaName("ZTask")
                                ), null, context.CartridgeIdentifier
                            )
                        );
                    break;

                case WigoLuaExportPhase.Content:
                    // The two booleans go out as Lua values, and CorrectState goes out as its enum
                    // name; for example, None becomes the string "None".
                    context.AddSetProperty(this, "Active", new LuaValueExpression(Active));
                    context.AddSetProperty(this, "Complete", new LuaValueExpression(Complete));
                    context.AddSetProperty(this, "CorrectState", new LuaValueExpression(CorrectState.ToString()));
                    break;

                case WigoLuaExportPhase.Functions:
                    // Each handler is built from its action under the fixed Wherigo event name,
                    // with no extra statements.
                    AddHandler(context, this, "OnSetActive", ActiveChangedAction);
                    AddHandler(context, this, "OnSetComplete", CompleteChangedAction);
                    AddHandler(context, this, "OnSetCorrectState", CorrectStateChangedAction);
                    AddHandler(context, this, "OnClick", ClickAction);
                    break;
            }
        }
    }

    /// <summary>
    /// CurrentTask class
    /// </summary>
    public class WigoCurrentTask : WigoTask, LorroRex.Wpf.Controls.IPropertyEditorFilterTarget, IWigoCurrentObject
    {
        static WigoCurrentTask()
        {
            // Gives this type its own default Name, taken from the resources.
            WigoObject.NameProperty.OverrideMetadata(typeof(WigoCurrentTask), new PropertyMetadata(WherigoRes.WigoTaskCurrent_Name));
        }
        /// <summary>
        /// BaseXRead replaces base.XRead, so the task's states and actions are not loaded for the
        /// current task. XWrite mirrors this.
        /// </summary>
        public override void XRead(XSerializationInfo info)
        {
            BaseXRead(info);
        }
        public override void XWrite(XSerializationInfo info)
        {
            BaseXWrite(info);
        }
        public override void ValidateActionReference(WigoActionBase action, ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateActionReference(action, context, validationErrors);
            WigoValidationContext parentContext = ((WigoActionValidationContext)context).ParentContext;
            // Referencing the current task is reported as an error when the cartridge has no
            // tasks.
            if (parentContext.Cartridge.Tasks.Count == 0)
                validationErrors.Add(WherigoRes.WigoCurrentTask_NoTasks);
        }

        public WigoObjectBase GetDefaultValue(WigoCartridge cartridge)
        {
            // Returns the cartridge's first task, or null when there is none.
            return cartridge.Tasks.FirstOrDefault();
        }

        public override void Validate(WigoValidationContext context)
        {
            // Replaces all inherited checks with a single check of the fixed identifier
            // currentTask.
            context.ValidateIdentifier(null, this, "currentTask");
        }

        IList<PropertyDescriptor> LorroRex.Wpf.Controls.IPropertyEditorFilterTarget.FilterProperties(IList<PropertyDescriptor> properties)
        {
            // Property filtering is handed to WigoCurrentObject.FilterProperties.
            return WigoCurrentObject.FilterProperties(properties);
        }
    }
}
