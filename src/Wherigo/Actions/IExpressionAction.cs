using System;
using LorroRex.LuaParser.Dom;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Action producing a Lua expression; ExpressionValueType is null when it returns nothing.
  /// </summary>
  public interface IExpressionAction
  {
    /// <summary>
    /// Gets the type of the ClrType of the WigoVariable that id returned by a wigo variable expression or 
    /// the type of the CLR type that this action returns. If it doesn't return anything, null is returned.
    /// </summary>
    Type ExpressionValueType { get; }

    LuaExpression GetLuaExpression(WigoLuaExportContext context);
  }
}
