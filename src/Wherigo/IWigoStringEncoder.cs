/*
 * Encodes strings as Lua expressions and adds their matching decode function to the export.
 */
using LorroRex.LuaParser.Dom;

namespace LorroRex.Urwigo.Wherigo
{
  public interface IWigoStringEncoder
  {
    LuaExpression EncodeString(string text);
    void AddDecodeFunction(WigoLuaExportContext context);
  }
}
