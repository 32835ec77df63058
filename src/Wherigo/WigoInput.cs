/*
 * Models a Wherigo input prompt: its text, its answer type, the choices for multiple-choice
 * answers, and two event actions, one run on an answer and one on an answer that cannot be used.
 * Validate checks both actions, and XWrite and XRead save and load the state by key. LuaExport
 * emits the input as a Wherigo.ZInput: the constructor in the declaration phase, then its
 * properties, then the OnGetInput handler in the functions phase. WigoCurrentInput stands for
 * whichever input is current at run time. It skips the saved fields and validates only its fixed
 * identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Diagrams;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Input class
    /// </summary>
    public class WigoInput : WigoVisibleObject
    {
        /// <summary>
        /// Backing fields for the two actions. They are assigned through the private setters, which
        /// also register this input as their owner.
        /// </summary>
        private EventAction m_getInputAction;
        private EventAction m_errorAction;

        [WigoCodeProperty]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public WigoInputType InputType
        {
            get { return (WigoInputType)GetValue(InputTypeProperty); }
            set { SetValue(InputTypeProperty, value); }
        }
        /// <summary>
        /// Maps the input type to the CLR type of the answer: Text and MultipleChoice give string,
        /// TrueFalse gives bool and Number gives double. Any other value throws ArgumentException.
        /// </summary>
        public Type InputClrType
        {
            get
            {
                switch (InputType)
                {
                    case WigoInputType.Text:
                        return typeof(string);
                    case WigoInputType.MultipleChoice:
                        return typeof(string);
                    case WigoInputType.TrueFalse:
                        return typeof(bool);
                    case WigoInputType.Number:
                        return typeof(double);
                    default:
                        throw new ArgumentException("InputType");
                }
            }
        }

        public WigoInputChoiceCollection Choices
        {
            get { return this.m_choices; }
        }

        public EventAction GetInputAction
        {
            get { return m_getInputAction; }
            // Assigning also calls SetOwner with the input label, so the action is tied to this
            // object and event. A null value would fail at that call.
            private set
            {
                m_getInputAction = value;
                value.SetOwner(this, WherigoActionsRes.Input);
            }
        }

        public EventAction ErrorAction
        {
            get { return m_errorAction; }
            // Same pattern as GetInputAction, but the action is labelled with the input-error
            // resource.
            private set
            {
                m_errorAction = value;
                value.SetOwner(this, WherigoActionsRes.InputError);
            }
        }

        public static readonly DependencyProperty TextProperty
            = DependencyProperty.Register("Text", typeof(string), typeof(WigoInput), new PropertyMetadata(null));

        public static readonly DependencyProperty InputTypeProperty
            = DependencyProperty.Register("InputType", typeof(WigoInputType), typeof(WigoInput), new PropertyMetadata(WigoInputType.Text));

        /// <summary>
        /// Created with the object and never replaced; XRead appends to it instead of swapping it.
        /// </summary>
        private WigoInputChoiceCollection m_choices = new WigoInputChoiceCollection();

        /// <summary>
        /// Both actions exist from construction, so a new input can be validated and exported
        /// before anything is loaded.
        /// </summary>
        public WigoInput()
        {
            GetInputAction = new EventAction();
            ErrorAction = new EventAction();
        }
        public override void Validate(WigoValidationContext context)
        {
            base.Validate(context);
            context.ValidateAction(this, m_getInputAction);
            context.ValidateAction(this, m_errorAction);
        }
        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue("Text", Text);
            info.AddValue("InputType", InputType);
            info.AddValues("Choices", m_choices);
            info.AddValue("GetInputAction", GetInputAction);
            info.AddValue("ErrorAction", ErrorAction);
        }
        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            Text = info.GetValue<string>("Text");
            InputType = info.GetValue<WigoInputType>("InputType");
            // AddRange appends, so any choices already present stay ahead of the loaded ones.
            m_choices.AddRange(info.GetValues("Choices"));
            GetInputAction = info.GetValue<EventAction>("GetInputAction");
            // The constructor-created ErrorAction is passed as the default, for saved data that
            // has no ErrorAction entry.
            ErrorAction = info.GetValue<EventAction>("ErrorAction", ErrorAction);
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
                                new LuaName("ZInput")
                                ), null, context.CartridgeIdentifier
                            )
                        );
                    break;
                case WigoLuaExportPhase.Content:

                    // Choices are written only for multiple-choice inputs. Each choice string goes
                    // through ProcessString before it becomes a Lua value.
                    if (InputType == WigoInputType.MultipleChoice)
                        context.AddSetProperty(this, "Choices", new LuaTableConstructorExpression(m_choices.Select(choice => GetChoiceExpression(context, choice))));

                    // Number is exported as InputType "Text", and the conversion to a number
                    // happens in the handler instead. For example, a Number input sets "Text",
                    // while MultipleChoice stays "MultipleChoice".
                    WigoInputType luaInputType;
                    if (InputType == WigoInputType.Number)
                        luaInputType = WigoInputType.Text;
                    else
                        luaInputType = InputType;
                    context.AddSetProperty(this, "InputType", new LuaValueExpression(luaInputType.ToString()));

                    // A null Text is exported as an empty string.
                    context.AddSetProperty(this, "Text", context.GetValue(Text ?? ""));
                    break;
                case WigoLuaExportPhase.Functions:

                    List<LuaStatement> handlerBody = new List<LuaStatement>();
                    // For Number inputs, the handler first converts input with ToNumber. If that
                    // yields nil, the enabled ErrorAction statements run and the return ends the
                    // handler early.
                    if (InputType == WigoInputType.Number)
                    {
                        handlerBody.Add(new LuaAssignmentStatement(
                            new LuaName("input"),
                            LuaExportHelper.ToNumber(new LuaName("input"))
                        ));
                        LuaIfStatement checkInputValidIf = new LuaIfStatement();
                        checkInputValidIf.Condition = new LuaBinaryExpression(new LuaName("input"), LuaBinaryOperator.Equal, new LuaValueExpression(null));
                        context.GetFunctionStatements(checkInputValidIf.Statements, ErrorAction.GetEnabledActions());
                        checkInputValidIf.Statements.Add(new LuaReturnStatement());
                        handlerBody.Add(checkInputValidIf);
                    }
                    else
                    {
                        // Other input types only replace a nil answer with an empty string.
                        LuaIfStatement ifInputNil = new LuaIfStatement();
                        ifInputNil.Condition = new LuaBinaryExpression(new LuaName("input"), LuaBinaryOperator.Equal, new LuaValueExpression(null));
                        ifInputNil.Statements.Add(new LuaAssignmentStatement(new LuaName("input"), new LuaValueExpression("")));
                        handlerBody.Add(ifInputNil);
                    }

                    // The prepared statements and the input parameter are passed to AddHandler
                    // together with GetInputAction to build OnGetInput.
                    AddHandler(context, this, "OnGetInput", GetInputAction, null, true, handlerBody, new LuaName("input"));
                    break;

                default:
                    break;
            }
        }

        public LuaExpression GetChoiceExpression(WigoLuaExportContext context, string choice)
        {
            return new LuaValueExpression(context.ProcessString(choice));
        }

        /// <summary>
        /// Looks up the choice by position and exports it the same way as the string overload.
        /// </summary>
        public LuaExpression GetChoiceExpression(WigoLuaExportContext context, int index)
        {
            return GetChoiceExpression(context, m_choices[index]);
        }
    }

    /// <summary>
    /// CurrentInput class
    /// </summary>
    public class WigoCurrentInput : WigoInput, LorroRex.Wpf.Controls.IPropertyEditorFilterTarget, IWigoCurrentObject
    {
        static WigoCurrentInput()
        {
            // Gives this type its own default Name, taken from the resources.
            WigoObject.NameProperty.OverrideMetadata(typeof(WigoCurrentInput), new PropertyMetadata(WherigoRes.WigoInputCurrent_Name));
        }
        /// <summary>
        /// Calls BaseXRead instead of base.XRead, so WigoInput's Text, InputType, choices and
        /// actions are not read for the current input. XWrite mirrors this.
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
            // A reference to the current input is reported as an error when the cartridge has no
            // inputs.
            if (parentContext.Cartridge.Inputs.Count == 0)
                validationErrors.Add(WherigoRes.WigoCurrentInput_NoInputs);
        }

        public WigoObjectBase GetDefaultValue(WigoCartridge cartridge)
        {
            // Returns the cartridge's first input, or null when it has none.
            return cartridge.Inputs.FirstOrDefault();
        }

        public override void Validate(WigoValidationContext context)
        {
            // Replaces the inherited validation entirely: only the fixed identifier currentInput
            // is checked, not the actions or the base data.
            context.ValidateIdentifier(null, this, "currentInput");
        }

        IList<PropertyDescriptor> LorroRex.Wpf.Controls.IPropertyEditorFilterTarget.FilterProperties(IList<PropertyDescriptor> properties)
        {
            return WigoCurrentObject.FilterProperties(properties);
        }
    }
}
