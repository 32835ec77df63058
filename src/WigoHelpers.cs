/*
 * Provides extension helpers for exporting text and validating the action tree. PreEncodeString
 * turns plain text into HTML-like markup before string encoding. The Validate methods walk a
 * composite action's enabled children and add one error per child that fails a type predicate. The
 * predicates all read ExpressionValueType, where null stands for an untyped value, and all reject
 * a nil literal. ValidateOverlap climbs the parent chain and uses HasWindowAction to find an
 * earlier sibling that surely opens a window.
 */
using System;
using System.Linq;
using System.Text;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo
{
  /// <summary>
  /// Various helper functions.
  /// </summary>
  internal static class WigoHelpers
  {
    /// <summary>
    /// Drops carriage returns, turns each newline into &lt;BR&gt; and escapes &amp;, &lt; and &gt;;
    /// a space directly after another space becomes &amp;nbsp; so runs of spaces survive.
    /// </summary>
    public static string PreEncodeString(this string text)
    {
      StringBuilder resultBuilder = new StringBuilder();
      char lastc = '\0';
      foreach (char c in text)
      {
        switch (c)
        {
          case '\r':
            break;

          case '\n':
            resultBuilder.Append("<BR>");
            break;

          case ' ':
            if (lastc == ' ')
              resultBuilder.Append("&nbsp;");
            else
              resultBuilder.Append(' ');
            break;

          case '&':
            resultBuilder.Append("&amp;");
            break;

          case '<':
            resultBuilder.Append("&lt;");
            break;

          case '>':
            resultBuilder.Append("&gt;");
            break;

          default:
            resultBuilder.Append(c);
            break;
        }
        // lastc holds the raw input character, not the output, so three spaces yield "
        // &nbsp;&nbsp;" and a space after a dropped '\r' stays a plain space.
        lastc = c;
      }
      return resultBuilder.ToString();
    }

    /// <summary>
    /// Zero enabled children always gives an error; exactly one gives an error only when
    /// shouldBeMoreThanOne is set, so two or more always pass.
    /// </summary>
    public static void ValidateBinary(this CompositeAction action, ActionValidationErrorCollection validationErrors, bool shouldBeMoreThanOne)
    {
      int cnt = action.GetEnabledActions().Count();
      if (cnt == 0)
        validationErrors.Add(WherigoActionsRes._AtLeastOneExpression);
      else if ((cnt < 2) && shouldBeMoreThanOne)
        validationErrors.Add(WherigoActionsRes._AtLeastTwoExpressions, true);
    }

    /// <summary>
    /// True only if running the action surely shows a window: a direct window action, an unbuffered
    /// dialog, or a branching action whose every branch contains one, checked recursively.
    /// </summary>
    private static bool HasWindowAction(ActionBase action)
    {
      if (action is MessageBoxAction || action is InputAction || action is ShowScreenAction || action is ShowDetailScreenAction)
        return true;
      if (action is DialogAction && !((DialogAction)action).Buffered)
        return true;
      if ((action is IfElseAction) || (action is RandomChoiceAction))
      {
        bool valid = true;
        if (action is IfElseAction)
        {
          var ifElse = (IfElseAction)action;
          // An if/else with no branches, or whose last branch still has a condition (no else), can
          // skip every branch, so it does not count.
          if ((ifElse.Actions.Count == 0) || (((IfElseBranchAction)ifElse.Actions[ifElse.Actions.Count - 1]).Condition != null))
            valid = false;
        }
        if (valid)
        {
          // Every branch must hold at least one window action; one empty branch makes the whole
          // choice count as windowless.
          foreach (CompositeAction subAction in ((CompositeAction)action).Actions)
            if (!subAction.Actions.Any(x => HasWindowAction(x)))
            {
              valid = false;
              break;
            }
        }
        if (valid)
          return true;
      }
      return false;
    }

    /// <summary>
    /// From the action upward, each composite ancestor's siblings placed before the current node
    /// are checked; the first window action found adds one error and stops the search.
    /// </summary>
    public static void ValidateOverlap(this ActionBase action, ActionValidationErrorCollection validationErrors)
    {
      ActionBase curr = action;
      while (curr != null)
      {
        var comp = curr.Parent as CompositeAction;
        if (comp != null)
        {
          int index = comp.Actions.IndexOf(curr);
          for (int i = index - 1; i >= 0; i--)
          {
            ActionBase prevAction = comp.Actions[i];
            if (HasWindowAction(prevAction))
            {
              validationErrors.Add(action, WherigoActionsRes._WindowOverlap, true);
              return;
            }
          }
          // Moving to the composite itself makes the next pass check the siblings one level
          // higher.
          curr = comp;
        }
        else
          curr = curr.Parent;
      }
    }

    public static void ValidateNumeric(this CompositeAction action, ActionValidationErrorCollection validationErrors)
    {
      foreach (IExpressionAction subAction in action.GetEnabledActions())
        if (!IsNumeric(subAction))
          validationErrors.Add((ActionBase)subAction, WherigoActionsRes._NumberConvertible);
    }

    /// <summary>
    /// Accepts any type but bool, including untyped and string values; only a nil literal fails
    /// besides bool.
    /// </summary>
    public static bool IsNumeric(this IExpressionAction exp)
    {
      return (exp.ExpressionValueType != typeof(bool)) && !IsNil(exp);
    }

    public static void ValidateNumericStrict(this CompositeAction action, ActionValidationErrorCollection validationErrors)
    {
      foreach (IExpressionAction subAction in action.GetEnabledActions())
        if (!IsNumericStrict(subAction))
          validationErrors.Add((ActionBase)subAction, WherigoActionsRes._NumberStrict);
    }

    /// <summary>
    /// Unlike IsNumeric, only values typed as double pass, so untyped and string values fail here.
    /// </summary>
    public static bool IsNumericStrict(this IExpressionAction exp)
    {
      return (exp.ExpressionValueType == typeof(double)) && !IsNil(exp);
    }

    public static void ValidateString(this CompositeAction action, ActionValidationErrorCollection validationErrors)
    {
      foreach (IExpressionAction subAction in action.GetEnabledActions())
        if (!IsString(subAction))
          validationErrors.Add((ActionBase)subAction, WherigoActionsRes._StringConvertible);
    }

    public static bool IsString(this IExpressionAction exp)
    {
      return (exp.ExpressionValueType != typeof(bool)) && !IsNil(exp);
    }

    public static void ValidateLogic(this CompositeAction action, ActionValidationErrorCollection validationErrors)
    {
      foreach (IExpressionAction subAction in action.GetEnabledActions())
        if (!IsLogic(subAction))
          validationErrors.Add((ActionBase)subAction, WherigoActionsRes._BooleanConvertible);
    }

    /// <summary>
    /// A left side with no type skips the check, and bool, double and string left sides use the
    /// matching predicate. For other types the right type must be assignable to the left; in a
    /// comparison the reverse direction is also accepted, so a base type compared with a derived
    /// type passes either way. A right side with no type passes.
    /// </summary>
    public static void ValidateCompatibleRightSide(this IExpressionAction self, IExpressionAction right, bool compare, ActionValidationErrorCollection validationErrors)
    {
      Type leftType = self.ExpressionValueType;
      if (leftType != null)
      {
        if (leftType == typeof(bool))
        {
          if (!IsLogic(right))
            validationErrors.Add(WherigoActionsRes._RightBooleanConvertible);
        }
        else if (leftType == typeof(double))
        {
          if (!IsNumeric(right))
            validationErrors.Add(WherigoActionsRes._RightNumberConvertible);
        }
        else if (leftType == typeof(string))
        {
          if (!IsString(right))
            validationErrors.Add(WherigoActionsRes._RightStringConvertible);
        }
        else if ((right.ExpressionValueType != null) && !leftType.IsAssignableFrom(right.ExpressionValueType))
        {
          if ((!compare) || !right.ExpressionValueType.IsAssignableFrom(leftType))
            validationErrors.Add(WherigoActionsRes._RightLeftConvertible);
        }
      }
    }

    /// <summary>
    /// An untyped value counts as logic, but a nil literal never does.
    /// </summary>
    public static bool IsLogic(this IExpressionAction exp)
    {
      return ((exp.ExpressionValueType == null) || (exp.ExpressionValueType == typeof(bool))) && !IsNil(exp);
    }

    /// <summary>
    /// Only a value literal whose Value is null counts as nil; any other action, even one yielding
    /// null at run time, does not.
    /// </summary>
    public static bool IsNil(this IExpressionAction action)
    {
      var val = action as ValueExpressionAction;
      return ((val != null) && (val.Value == null));
    }

    /// <summary>
    /// Gives false for bool, an empty string for string, 0.0 for double and the first of
    /// Enum.GetValues for an enum; a null type, an enum without members or any other type returns
    /// null.
    /// </summary>
    public static ValueExpressionAction GetDefaultValue(Type type)
    {
      if (type == typeof(bool))
        return new ValueExpressionAction() { Value = false };
      else if (type == typeof(string))
        return new ValueExpressionAction() { Value = "" };
      else if (type == typeof(double))
        return new ValueExpressionAction() { Value = 0.0 };
      else if ((type != null) && type.IsEnum)
      {
        Array values = Enum.GetValues(type);
        if (values.Length > 0)
          return new ValueExpressionAction() { Value = values.GetValue(0) };
      }
      return null;
    }
  }
}
