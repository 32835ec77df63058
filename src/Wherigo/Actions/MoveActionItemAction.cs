/*
 * Holds an inventory-object expression for a move action and also accepts command-target
 * expressions.
 */
using LorroRex.Diagrams;
using LorroRex.Serialization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class MoveActionItemAction : ObjectExpressionContainerAction<IWigoInventoryObject> {

		public MoveActionItemAction(ActionBase parent)
			: base(parent)
		{
		}

		protected override bool IsExpressionValid(IExpressionAction action)
		{
			// Checked before the base test, so a command target passes whatever the base rules
			// say.
			if (action is CommandTargetExpressionAction) {
				return true;
			}
			return base.IsExpressionValid(action);
		}

	}
}
