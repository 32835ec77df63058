/*
 * Boolean expression that tests which button closed a message box. It exports `action == X`, where
 * X is "Button1", "Button2" or nil for Cancel, and `action` is the callback parameter
 * MessageBoxAction declares. Validation requires the nearest enclosing function to be a DoAction
 * whose parent is a MessageBoxAction or a DialogAction. The default button is Button1.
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
  /// Action that is true if message box with specified button is clicked.
  /// </summary>
  public class MessageBoxButtonExpressionAction : WigoActionBase, IExpressionAction
  {
    /// <summary>Button to check.</summary>
    public static readonly DependencyProperty ButtonProperty =
        DependencyProperty.Register("Button", typeof(WigoMessageBoxButton), typeof(MessageBoxButtonExpressionAction),
        new PropertyMetadata(WigoMessageBoxButton.Button1));

    static MessageBoxButtonExpressionAction()
    {
      ActionBase.NamePropertyKey.OverrideMetadata(typeof(MessageBoxButtonExpressionAction),
        new PropertyMetadata(WherigoActionsRes.MessageBoxButtonExpression));
    }

    ///<summary>Button to check.</summary>
    public WigoMessageBoxButton Button
    {
      // Stored as a dependency property with Button1 as the default value.
      get { return (WigoMessageBoxButton)GetValue(ButtonProperty); }
      set { SetValue(ButtonProperty, value); }
    }

    ///<implicitinherit/>
    Type IExpressionAction.ExpressionValueType
    {
      get { return typeof(bool); }
    }

    ///<inherit/>
    public override void XWrite(XSerializationInfo info)
    {
      base.XWrite(info);
      info.AddValue<WigoMessageBoxButton>("Button", Button);
    }

    ///<inherit/>
    public override void XRead(XSerializationInfo info)
    {
      base.XRead(info);
      // Read back under the same "Button" key that XWrite uses.
      Button = info.GetValue<WigoMessageBoxButton>("Button");
    }

    ///<inherit/>
    protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
    {
      base.ValidateOverride(context, validationErrors);

      // Only the nearest FunctionAction ancestor is checked, so a DoAction further out does not
      // make this valid.
      DoAction doAction = GetParent<FunctionAction>() as DoAction;
      // A null doAction and a DoAction under any other parent fail in the same way.
      if (doAction == null || (!(doAction.Parent is MessageBoxAction) && !(doAction.Parent is DialogAction)))
      {
        validationErrors.Add(WherigoActionsRes.MessageBoxButtonExpression_MessageOnly);
      }
    }

    private LuaExpression GetButtonExpression()
    {
      switch (Button)
      {
        case WigoMessageBoxButton.Button1:
          return new LuaValueExpression("Button1");
        case WigoMessageBoxButton.Button2:
          return new LuaValueExpression("Button2");
        case WigoMessageBoxButton.Cancel:
          // Cancel maps to nil; under a MessageBoxAction with SkipCancel on, the guard `action ~=
          // nil` means this branch is never true inside the callback.
          return new LuaValueExpression(null);

        default:
          // An enum value outside the three cases throws while exporting.
          throw new ArgumentException("Button");
      }
    }

    ///<inherit/>
    public LuaExpression GetLuaExpression(WigoLuaExportContext context)
    {
      //Compare with the action (which is the parent function action), will be set when callback func is called
      return new LuaBinaryExpression() 
      { 
        Left = new LuaName("action"), 
        Operator = LuaBinaryOperator.CompareEquals,
        Right = GetButtonExpression()
      };
    }
  }
}
