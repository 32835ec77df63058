/*
 * Expression that stands for the object a command is being run on, exported as the bare Lua name
 * `target`. Validation first requires the nearest enclosing function to be an event owned by a
 * WigoCommand. It then looks for a comparison against a fixed object and flags that object when
 * the command does not list it as a target. The value type is reported as IWigoContainer.
 */
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Action that gets the target of the parent command.
  /// </summary>
  public class CommandTargetExpressionAction : WigoActionBase, IExpressionAction
  {
    static CommandTargetExpressionAction()
    {
      ActionBase.NamePropertyKey.OverrideMetadata(typeof(CommandTargetExpressionAction),
        new System.Windows.PropertyMetadata(WherigoActionsRes.CommandTargetExpression));
    }

    ///<implicitinherit/>
    System.Type IExpressionAction.ExpressionValueType
    {
      get { return typeof(IWigoContainer); }
    }

    ///<inherit/>
    protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
    {
      base.ValidateOverride(context, validationErrors);

      // Only the nearest FunctionAction ancestor is checked, so an event further out does not
      // count; any other kind of function gives null here.
      EventAction evntAction = GetParent<FunctionAction>() as EventAction;
      WigoCommand cmd = evntAction == null ? null : evntAction.Owner as WigoCommand;
      if (cmd == null)
      {
        // Returns early because the target check below needs the command.
        validationErrors.Add(WherigoActionsRes.CommandTargetExpression_CmdOnly);
        return;
      }

      ExpressionContainerAction exprCont = Parent as ExpressionContainerAction;
      // The target check applies only when this action sits directly in one operand slot of a
      // CompareExpressionAction.
      if (exprCont != null && exprCont.Parent is CompareExpressionAction)
      {
        CompareExpressionAction compare = (CompareExpressionAction)exprCont.Parent;
        // Picks the opposite operand: when this action is the left side, the right side is
        // checked, and the other way round.
        IExpressionAction other = compare.LeftContent == this ? compare.RightContent : compare.LeftContent;
        if (other is ObjectExpressionAction)
        {
          ObjectExpressionAction objExpr = (ObjectExpressionAction)other;
          IWigoContainer container = objExpr.Target as IWigoContainer;
          // Objects that are not IWigoContainer skip the check; containers are flagged when
          // cmd.HasTarget returns false for them.
          if (container != null && !cmd.HasTarget(objExpr.Target))
          {
            validationErrors.Add(WherigoActionsRes.CommandTargetExpression_NotTarget, true);
          }
        }
      }
    }

    ///<inherit/>
    public LuaExpression GetLuaExpression(WigoLuaExportContext context)
    {
      // Always the same name, no matter which command or object is involved.
      return new LuaName("target");
    }
  }
}
