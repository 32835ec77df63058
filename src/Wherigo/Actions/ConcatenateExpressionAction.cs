/*
 * String concatenation expression that joins any number of child expressions into one string,
 * equivalent to Lua's `..` operator. The value type is always string. Validation runs the shared
 * binary and string checks. Lua export chains only the enabled children with the Concatenate
 * operator.
 */
using System;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Concatenates (joins) multiple strings to a single string.
  /// </summary>
  /// <remarks>
  /// Equivalent to "Str1 .. Str2" operation in Lua.
  /// </remarks>
  public class ConcatenateExpressionAction : WigoCompositeAction, IExpressionAction
  {
    static ConcatenateExpressionAction()
    {
      ActionBase.NamePropertyKey.OverrideMetadata(typeof(ConcatenateExpressionAction),
        new PropertyMetadata(WherigoActionsRes.ConcatenateExpression));
    }

    ///<implicitinherit/>
    Type IExpressionAction.ExpressionValueType
    {
      get { return typeof(string); }
    }

    ///<inherit/>
    protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
    {
      base.ValidateOverride(context, validationErrors);

      // Same binary-operand check used by the AND and OR expressions, with the same `true` flag.
      WigoHelpers.ValidateBinary(this, validationErrors, true);
      // Shared check that the operands are usable in a string concatenation.
      WigoHelpers.ValidateString(this, validationErrors);
    }

    ///<inherit/>
    public override bool CanAddAction(ActionBase action)
    {
      // Any expression is accepted as an operand at drop time; type problems are left to
      // validation.
      return action is IExpressionAction;
    }

    ///<inherit/>
    public LuaExpression GetLuaExpression(WigoLuaExportContext context)
    {
      // Disabled children are dropped before combining, so they add nothing to the exported
      // string.
      return LuaExportHelper.BinaryCombine(context, LuaBinaryOperator.Concatenate, GetEnabledActions());
    }
  }
}
