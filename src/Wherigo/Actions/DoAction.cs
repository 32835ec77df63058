/*
 * Defines a statement container action that takes its display name from a localized resource,
 * accepts only statement actions as children and cannot be removed.
 */
using LorroRex.Urwigo.Localization;
using System.Windows.Controls;
using System.Windows;
using LorroRex.LuaParser;
using LorroRex.Diagrams;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public class DoAction : FunctionAction
    {
        static DoAction()
        {
            ActionBase.NamePropertyKey.OverrideMetadata(typeof(DoAction), new PropertyMetadata(WherigoActionsRes.Do));
        }

        public DoAction()
        {
        }

        public override bool CanAddAction(ActionBase action)
        {
            return action is IStatementAction;
        }

        public override bool CanRemove
        {
            get { return false; }
        }
    }
}
