/*
 * Lets an object suggest a value type for a given action in the diagram.
 */
using System;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  public interface ISuggestActionValueType
  {
    Type GetSuggestedValueType(ActionBase action);
  }
}
