/*
 * Marks an action exported to Lua as a statement through the export context.
 */
using LorroRex.LuaParser.Dom;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  public interface IStatementAction
  {
    void LuaExport(WigoLuaExportContext context);
  }
}
