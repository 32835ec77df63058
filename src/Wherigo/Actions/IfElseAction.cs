using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public sealed class IfElseAction : WigoCompositeAction, IStatementAction {

		static IfElseAction()
		{
			ActionBase.NamePropertyKey.OverrideMetadata(typeof(IfElseAction),new PropertyMetadata(WherigoActionsRes.IfElse));
		}

		public override bool CanAddAction(ActionBase action)
		{
			return action is IfElseBranchAction;
		}

		public void LuaExport(WigoLuaExportContext context)
		{
			IEnumerable<ActionBase> actions = GetEnabledActions();
			if (actions.Any()) {
				LuaIfStatement luaIfStatement = new LuaIfStatement();
				IfElseBranchAction ifAction = (IfElseBranchAction)actions.First();
				luaIfStatement.Condition = ifAction.GetLuaConditionExpression(context);
				context.GetStatements(luaIfStatement.Statements,ifAction.GetEnabledActions());
				foreach (IfElseBranchAction item in actions.Skip(1)) {
					LuaIfStatement luaIfStatement2 = new LuaIfStatement();
					luaIfStatement2.Condition = item.GetLuaConditionExpression(context);
					context.GetStatements(luaIfStatement2.Statements,item.GetEnabledActions());
					luaIfStatement.ElseIfs.Add(luaIfStatement2);
				}
				context.Statements.Add(luaIfStatement);
			}
		}

	}
}
