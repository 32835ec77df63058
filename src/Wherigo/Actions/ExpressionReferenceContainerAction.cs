/*
 * Narrows an expression container so that it accepts only reference expressions, while an empty
 * slot still passes.
 */
using LorroRex.Diagrams;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class ExpressionReferenceContainerAction : ExpressionContainerAction {

		protected override bool IsExpressionValid(IExpressionAction action)
		{
			if (action == null) {
				return true;
			}
			return action is IExpressionReferenceAction;
		}

	}
}
