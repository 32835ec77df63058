/*
 * Adds a save-game statement action that exports as a single Lua call of RequestSync on the
 * cartridge.
 */
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class SaveGameAction : WigoActionBase, IStatementAction {

		static SaveGameAction()
		{
			ActionBase.NamePropertyKey.OverrideMetadata(typeof(SaveGameAction),new PropertyMetadata(WherigoActionsRes.SaveGame));
		}

		public void LuaExport(WigoLuaExportContext context)
		{
			// Builds a call from the context's cartridge identifier and the name RequestSync with
			// no arguments, and wraps it as a statement.
			context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(context.CartridgeIdentifier,new LuaName("RequestSync"))));
		}
	}
}
