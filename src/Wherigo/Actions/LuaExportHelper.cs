/*
 * Builds Lua syntax-tree fragments that actions use when they export themselves: left-folded
 * binary chains, tostring and tonumber wrappers, and a conversion that wraps an expression only
 * when its value type differs from the one required.
 */
using System;
using System.Collections;
using LorroRex.LuaParser.Dom;
using System.Collections.Generic;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    static class LuaExportHelper
    {
        /// <summary>
        /// Folds left in enumeration order: for a, b, c and Add the result is (a + b) + c. An empty
        /// sequence returns null, and a single item returns its transform alone. Every item must be
        /// an IExpressionAction, or the foreach cast throws.
        /// </summary>
        public static LuaExpression BinaryCombine(LuaBinaryOperator op, IEnumerable actions, Func<IExpressionAction, LuaExpression> transform)
        {
            LuaExpression result = null;
            foreach (IExpressionAction action in actions)
            {
                if (result == null)
                    result = transform(action);
                else
                    result = new LuaBinaryExpression { Left = result, Operator = op, Right = transform(action) };
            }

            return result;
        }

        public static LuaExpression BinaryCombine(WigoLuaExportContext context, LuaBinaryOperator op, IEnumerable actions)
        {
            return BinaryCombine(op, actions, x => x.GetLuaExpression(context));
        }

        public static LuaExpression ToString(LuaExpression exp)
        {
            return new LuaFunctionCallExpression(new LuaName("tostring"), null, exp);
        }

        public static LuaExpression ToNumber(LuaExpression exp)
        {
            return new LuaFunctionCallExpression(new LuaName("tonumber"), null, exp);
        }

        /// <summary>
        /// Only string and double targets are converted. For any other type, or when the types
        /// already match, the expression is returned unwrapped.
        /// </summary>
        public static LuaExpression Convert(WigoLuaExportContext context, IExpressionAction action, Type type)
        {
            LuaExpression exp = action.GetLuaExpression(context);
            if (action.ExpressionValueType != type)
            {
                if (type == typeof(string))
                    return ToString(exp);
                else if (type == typeof(double))
                    return ToNumber(exp);
            }
            return exp;
        }
    }
}
