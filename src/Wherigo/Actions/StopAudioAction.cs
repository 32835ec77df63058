/*
 * Statement action with no settings that exports a single Wherigo.Command("StopSound") call and
 * takes its display name from a localized resource.
 */
using System.Windows;
using System.Windows.Controls;
using LorroRex.Urwigo.Localization;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser;
using LorroRex.Diagrams;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public class StopAudioAction : WigoActionBase, IStatementAction
    {
        static StopAudioAction()
        {
            ActionBase.NamePropertyKey.OverrideMetadata(typeof(StopAudioAction), new PropertyMetadata(WherigoActionsRes.StopAudio));
        }

        public void LuaExport(WigoLuaExportContext context)
        {
            // Appends to the context's statement list, so the call's position follows the export
            // order.
            context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("Command")), null, new LuaValueExpression("StopSound"))));
        }
    }
}
