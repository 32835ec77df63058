/*
 * Expression that yields the answer the player gave to an input, exported as the bare Lua name
 * `input`. It is only valid inside an event function owned by a WigoInput. Its value type follows
 * that input's InputClrType and is null anywhere else.
 */
using System;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Action that gets the answer to an input.
  /// </summary>
  public class InputAnswerExpressionAction : WigoActionBase, IExpressionAction
  {
    static InputAnswerExpressionAction()
    {
      ActionBase.NamePropertyKey.OverrideMetadata(typeof(InputAnswerExpressionAction),
        new System.Windows.PropertyMetadata(WherigoActionsRes.InputAnswerExpression));
    }

    ///<implicitinherit/>
    public Type ExpressionValueType
    {
      get
      {
        // The type depends on where the action sits, so it can change when the action is moved to
        // another event.
        WigoInput input = GetInput();
        if (input == null) return null;
        return input.InputClrType;
      }
    }

    ///<summary>Gets parent input if any.</summary>
    public WigoInput GetInput()
    {
      // Looks only at the nearest FunctionAction ancestor; it must be an EventAction whose Owner
      // is a WigoInput.
      EventAction evntAction = GetParent<FunctionAction>() as EventAction;
      if (evntAction == null) return null;
      return evntAction.Owner as WigoInput;
    }

    ///<inherit/>
    protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
    {
      base.ValidateOverride(context, validationErrors);

      WigoInput input = GetInput();
      if (input == null)
      {
        // Reported when GetInput finds no owning input; no other check is made here.
        validationErrors.Add(WherigoActionsRes.InputAnswerExpression_InputOnly);
      }
    }

    ///<inherit/>
    public LuaExpression GetLuaExpression(WigoLuaExportContext context)
    {
      // Fixed name, whichever input the enclosing event belongs to.
      return new LuaName("input");
    }
  }
}
