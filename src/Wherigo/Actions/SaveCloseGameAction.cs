/*
 * Statement action with no settings that exports a single Wherigo.Command("SaveClose") call and
 * takes its display name from a localized resource.
 */
using System.Windows;
using LorroRex.Urwigo.Localization;
using System.Windows.Controls;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser;
using LorroRex.Diagrams;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public class SaveCloseGameAction : WigoActionBase, IStatementAction
    {
        static SaveCloseGameAction()
        {
            ActionBase.NamePropertyKey.OverrideMetadata(typeof(SaveCloseGameAction), new PropertyMetadata(WherigoActionsRes.SaveCloseGame));
        }

        public void LuaExport(WigoLuaExportContext context)
        {
            // Appends to the context's statement list, so the call's position follows the order in
            // which statements are exported.
            context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("Command")), null, new LuaValueExpression("SaveClose"))));
        }
    }
}
