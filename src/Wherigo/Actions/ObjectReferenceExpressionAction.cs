/*
 * Marks an object expression as a reference expression that is never read-only, because IsReadonly
 * always returns false.
 */
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.Serialization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class ObjectReferenceExpressionAction : ObjectExpressionAction, IExpressionReferenceAction, IExpressionAction {

		public bool IsReadonly {
			get {
				return false;
			}
		}

	}
}
