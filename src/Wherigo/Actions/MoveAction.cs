/*
 * Moves an item into a container. The item and the container are held in two read-only sub-actions
 * that the constructor creates with this action as parent. Only the Content of each sub-action is
 * serialized. Export emits a MoveTo call on the item expression, passing the container as the
 * argument, or nil when there is no container.
 */
using System.ComponentModel;
using System.Data;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class MoveAction : WigoActionBase, IStatementAction {

		private static readonly DependencyPropertyKey ContainerPropertyKey = DependencyProperty.RegisterReadOnly("Container",typeof(ObjectExpressionContainerAction<IWigoContainer>),typeof(MoveAction),new PropertyMetadata(null));

		public static readonly DependencyProperty ContainerProperty = MoveAction.ContainerPropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey ItemPropertyKey = DependencyProperty.RegisterReadOnly("Item",typeof(MoveActionItemAction),typeof(MoveAction),new PropertyMetadata(null));

		public static readonly DependencyProperty ItemProperty = MoveAction.ItemPropertyKey.DependencyProperty;

		public ObjectExpressionContainerAction<IWigoContainer> Container {
			get {
				return (ObjectExpressionContainerAction<IWigoContainer>)GetValue(MoveAction.ContainerProperty);
			}
			private set {
				SetValue(MoveAction.ContainerPropertyKey,value);
			}
		}

		public MoveActionItemAction Item {
			get {
				return (MoveActionItemAction)GetValue(MoveAction.ItemProperty);
			}
			private set {
				SetValue(MoveAction.ItemPropertyKey,value);
			}
		}

		static MoveAction()
		{
			ActionBase.NamePropertyKey.OverrideMetadata(typeof(MoveAction),new PropertyMetadata(WherigoActionsRes.Move));
		}

		public MoveAction()
		{
			// Move_None is passed with the container slot, which may stay empty. Validation does
			// not require it.
			Container = new ObjectExpressionContainerAction<IWigoContainer>(this,WherigoActionsRes.Move_None);
			Item = new MoveActionItemAction(this);
		}

		protected override void ValidateOverride(ActionValidationContext context,ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context,validationErrors);
			Item.Validate(context);
			Container.Validate(context);
			// Only the moved item is mandatory. Without enabled item content, MoveAction_MovedSet
			// is reported.
			if (!Item.HasEnabledContent) {
				validationErrors.Add(WherigoActionsRes.MoveAction_MovedSet);
			}
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<IExpressionAction>("ItemContent",Item.Content);
			info.AddValue<IExpressionAction>("ContainerContent",Container.Content);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			// The sub-actions already exist from the constructor, so reading only replaces their
			// content.
			Item.Content = info.GetValue<IExpressionAction>("ItemContent");
			Container.Content = info.GetValue<IExpressionAction>("ContainerContent");
		}

		public void LuaExport(WigoLuaExportContext context)
		{
			// An ObjectExpressionAction item is exported through its Target, and any other content
			// through its own Lua expression. An empty or disabled container becomes nil.
			context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(Item.Content is ObjectExpressionAction ? context.GetExpression(Item.Target) : Item.Content.GetLuaExpression(context),new LuaName("MoveTo"),Container.HasEnabledContent ? context.GetExpression(Container.Target) : new LuaValueExpression(null))));
		}

	}
}
