/*
 * Builds one Lua if statement from enabled IfElseBranchAction children. The first branch supplies
 * the if condition and body, and each later branch becomes an elseif in order. When no branch is
 * enabled, nothing is emitted.
 */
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
				LuaIfStatement ifStatement = new LuaIfStatement();
				// CanAddAction admits only IfElseBranchAction children, and the enabled ones are
				// cast to that type here and in the loop below.
				IfElseBranchAction ifAction = (IfElseBranchAction)actions.First();
				ifStatement.Condition = ifAction.GetLuaConditionExpression(context);
				context.GetStatements(ifStatement.Statements,ifAction.GetEnabledActions());
				foreach (IfElseBranchAction item in actions.Skip(1)) {
					LuaIfStatement elseIfStatement = new LuaIfStatement();
					elseIfStatement.Condition = item.GetLuaConditionExpression(context);
					context.GetStatements(elseIfStatement.Statements,item.GetEnabledActions());
					ifStatement.ElseIfs.Add(elseIfStatement);
				}
				context.Statements.Add(ifStatement);
			}
		}

	}
}
