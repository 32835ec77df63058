/*
 * Lists the two modes of a contains expression: Contains and its negation.
 */
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  public enum ContainsExpressionMode
  {
    Contains,
    NotContains
  }
}
