/*
 * Statement action that shows a message window and can run follow-up actions once a button is
 * clicked. It exports `_Urwigo.MessageBox{...}` with the base Text and Media fields, an optional
 * Buttons list and an optional Callback function. The callback body comes from a child DoAction
 * that the constructor creates and that XRead replaces and re-parents. When SkipCancel is set, the
 * callback body runs only if a button was actually chosen.
 */
using System;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Wpf;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Action that shows a message window (i.e. waits for the user to hit an OK button before continuing).
  /// </summary>
  public class MessageBoxAction : MessageActionBase, IStatementAction
  {
    /// <summary>The text for button 1, usually 'Yes'.</summary>
    public static readonly DependencyProperty Button1TextProperty =
        DependencyProperty.Register("Button1Text", typeof(string), typeof(MessageBoxAction), new PropertyMetadata(null));

    /// <summary>The text for button 2, usually 'No'.</summary>
    public static readonly DependencyProperty Button2TextProperty =
        DependencyProperty.Register("Button2Text", typeof(string), typeof(MessageBoxAction), new PropertyMetadata(null));

    /// <summary>
    /// Read-only, so only this class can replace the DoAction, which happens in the constructor and
    /// in XRead.
    /// </summary>
    private static readonly DependencyPropertyKey ButtonClickedActionPropertyKey =
        DependencyProperty.RegisterReadOnly("ButtonClickedAction", typeof(DoAction), typeof(MessageBoxAction), new PropertyMetadata(null));

    /// <summary>Do action that is run when the window is closed.</summary>
    public static readonly DependencyProperty ButtonClickedActionProperty = ButtonClickedActionPropertyKey.DependencyProperty;

    /// <summary>
    /// Whether the button actions are skipped when the message is cancelled.
    /// </summary>
    public static readonly DependencyProperty SkipCancelProperty =
        DependencyProperty.Register("SkipCancel", typeof(bool), typeof(MessageBoxAction), new PropertyMetadata(true));

    static MessageBoxAction()
    {
      ActionBase.NamePropertyKey.OverrideMetadata(typeof(MessageBoxAction),
        new PropertyMetadata(WherigoActionsRes.MessageBox));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MessageBoxAction"/> class.
    /// </summary>
    public MessageBoxAction()
    {
      // The DoAction is parented here; MessageBoxButtonExpressionAction validation checks that its
      // DoAction's parent is a MessageBoxAction.
      ButtonClickedAction = new DoAction();
      ButtonClickedAction.SetParent(this);
    }

    ///<inherit/>
    protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
    {
      base.ValidateOverride(context, validationErrors);
      WigoHelpers.ValidateOverlap(this, validationErrors);
      // The child DoAction is validated explicitly from here.
      ButtonClickedAction.Validate(context);

      // A second button without a first one is an error; only the first button, both buttons or
      // neither are accepted.
      if (string.IsNullOrEmpty(Button1Text) && !string.IsNullOrEmpty(Button2Text))
      {
        validationErrors.Add(WherigoActionsRes.MessageBox_Button12);
      }
    }

    ///<inherit/>
    public override void XWrite(XSerializationInfo info)
    {
      base.XWrite(info);
      info.AddValue<string>("Button1Text", Button1Text);
      info.AddValue<string>("Button2Text", Button2Text);
      info.AddValue<DoAction>("ButtonClickedAction", ButtonClickedAction);
      info.AddValue<bool>("SkipCancel", SkipCancel);
    }

    ///<inherit/>
    public override void XRead(XSerializationInfo info)
    {
      base.XRead(info);
      Button1Text = info.GetValue<string>("Button1Text");
      Button2Text = info.GetValue<string>("Button2Text");
      // The deserialized DoAction replaces the one made by the constructor.
      ButtonClickedAction = info.GetValue<DoAction>("ButtonClickedAction");
      // It must be parented again, or nested button expressions would fail validation.
      ButtonClickedAction.SetParent(this);
      // Uses the current value (true by default) when the saved data lacks the key.
      SkipCancel = info.GetValue<bool>("SkipCancel", SkipCancel);
    }

    /// <summary>The text for button 1, usually 'Yes'.</summary>
    public string Button1Text
    {
      get { return (string)GetValue(Button1TextProperty); }
      set { SetValue(Button1TextProperty, value); }
    }

    /// <summary>The text for button 2, usually 'No'.</summary>
    public string Button2Text
    {
      get { return (string)GetValue(Button2TextProperty); }
      set { SetValue(Button2TextProperty, value); }
    }

    /// <summary>Do action that is run when the window is closed.</summary>
    public DoAction ButtonClickedAction
    {
      get { return (DoAction)GetValue(ButtonClickedActionProperty); }
      private set { SetValue(ButtonClickedActionPropertyKey, value); }
    }

    /// <summary>Whether the button actions are skipped when the message is cancelled.</summary>
    public bool SkipCancel
    {
      get { return (bool)GetValue(SkipCancelProperty); }
      set { SetValue(SkipCancelProperty, value); }
    }

    private LuaStatement CreateCallStatement(WigoLuaExportContext context)
    {
      LuaTableConstructorExpression tableExpr = new LuaTableConstructorExpression();
      LuaTableConstructorExpression buttonExpr = new LuaTableConstructorExpression();
      // Buttons are added to the list by position with no keys, and empty texts are skipped; if
      // only Button2Text is set, it becomes the only entry.
      if (!string.IsNullOrEmpty(Button1Text))
      {
        buttonExpr.Fields.Add(null, context.GetValue(Button1Text));
      }
      if (!string.IsNullOrEmpty(Button2Text))
      {
        buttonExpr.Fields.Add(null, context.GetValue(Button2Text));
      }

      //Export the base fields (Text)
      GetLuaTableFields(context, tableExpr);

      // Buttons is left out when neither text is set.
      if (buttonExpr.Fields.Count != 0)
      {
        tableExpr.Fields.Add(new LuaName("Buttons"), buttonExpr);
      }

      // Counts every child action, enabled or not, so a DoAction holding only disabled actions
      // still exports a callback with an empty body.
      if (ButtonClickedAction.Actions.Count > 0)
      {
        LuaFunctionExpression buttonClick = new LuaFunctionExpression();
        // The parameter is named `action` because MessageBoxButtonExpressionAction compares
        // against exactly this name.
        buttonClick.Parameters.Add(new LuaName("action"));
        if (SkipCancel)
        {
          // Builds `if action ~= nil then ... end`, so a cancelled message (nil action) runs
          // nothing.
          LuaIfStatement ifStmt = new LuaIfStatement();
          ifStmt.Condition = new LuaBinaryExpression() 
          { 
            Left = new LuaName("action"), 
            Operator = LuaBinaryOperator.CompareNotEquals,
            Right = new LuaValueExpression(null) 
          };

          context.GetFunctionStatements(ifStmt.Statements, ButtonClickedAction.GetEnabledActions());
          buttonClick.Statements.Add(ifStmt);
        }
        else
        {
          // Without SkipCancel, the body runs for every outcome, including cancel.
          context.GetFunctionStatements(buttonClick.Statements, ButtonClickedAction.GetEnabledActions());
        }
        tableExpr.Fields.Add(new LuaName("Callback"), buttonClick);
      }

      // The whole message is passed as one table argument to `_Urwigo.MessageBox`.
      LuaFunctionCallExpression call = new LuaFunctionCallExpression(
        new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("MessageBox")),
        null, tableExpr
      );
      return new LuaExpressionStatement(call);
    }

    ///<inherit/>
    public void LuaExport(WigoLuaExportContext context)
    {
      // Adds a single statement to the current export block.
      context.Statements.Add(CreateCallStatement(context));
    }
  }
}
