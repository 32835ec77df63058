/*
 * Boolean OR expression that joins any number of child expressions (exp1 or exp2 or ...). Its
 * value type is always bool. Validation runs the same binary and logic checks as the AND
 * expression, and Lua export combines only the enabled children with the Lua `or` operator.
 */
using System;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Represents a boolean OR action (exp1 or exp2 or ...).
  /// </summary>
  public class OrExpressionAction : WigoCompositeAction, IExpressionAction
  {
    static OrExpressionAction()
    {
      // Gives every new instance of this class its localized display name as the default value of
      // the shared Name property.
      ActionBase.NamePropertyKey.OverrideMetadata(typeof(OrExpressionAction),
        new System.Windows.PropertyMetadata(WherigoActionsRes.OrExpression));
    }

    ///<implicitinherit/>
    Type IExpressionAction.ExpressionValueType { get { return typeof(bool); } }

    ///<inherit/>
    protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
    {
      base.ValidateOverride(context, validationErrors);
      // Same flag and shared checks as the AND expression, so both operators enforce the same
      // operand rules.
      WigoHelpers.ValidateBinary(this, validationErrors, true);
      WigoHelpers.ValidateLogic(this, validationErrors);
    }

    ///<inherit/>
    public override bool CanAddAction(ActionBase action)
    {
      // Any expression is accepted at drop time; operand types are checked during validation.
      return action is IExpressionAction;
    }

    ///<inherit/>
    public LuaExpression GetLuaExpression(WigoLuaExportContext context)
    {
      // Disabled operands are left out, so switching one off removes it from the exported
      // condition.
      return LuaExportHelper.BinaryCombine(context, LuaBinaryOperator.Or, GetEnabledActions());
    }
  }
}
