/*
 * Builds a boolean expression that asks whether a container holds an inventory item, or does not,
 * and turns it into Lua. The container and the item sit in two typed
 * ObjectExpressionContainerAction slots, which the constructor creates and parents. XWrite and
 * XRead store the slot contents together with Mode, and validation requires both slots to have
 * enabled content.
 */
using System;
using System.ComponentModel;
using System.Linq;
using LorroRex.Urwigo.Localization;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using System.Windows;
using LorroRex.Serialization;
namespace LorroRex.Urwigo.Wherigo.Actions
{
	public class ContainsExpressionAction : WigoActionBase, IExpressionAction
	{
		private static readonly DependencyPropertyKey ContainerPropertyKey;
		public static readonly DependencyProperty ContainerProperty;
		static ContainsExpressionAction()
		{
			// Container and Item are read-only, so the slots stay the ones the constructor made
			// and only their Content changes.
			ContainerPropertyKey = DependencyProperty.RegisterReadOnly("Container", typeof(ObjectExpressionContainerAction<IWigoContainer> ), typeof(ContainsExpressionAction), new PropertyMetadata ( null ));
			ContainerProperty = ContainerPropertyKey.DependencyProperty;

			ItemPropertyKey = DependencyProperty.RegisterReadOnly("Item", typeof(ObjectExpressionContainerAction<IWigoInventoryObject> ), typeof(ContainsExpressionAction), new PropertyMetadata ( null ));
			ItemProperty = ItemPropertyKey.DependencyProperty;

			// New actions start in the Contains mode.
			ModeProperty = DependencyProperty.Register("Mode", typeof(ContainsExpressionMode), typeof(ContainsExpressionAction), new PropertyMetadata(ContainsExpressionMode.Contains ));

			NamePropertyKey.OverrideMetadata(typeof(ContainsExpressionAction), new PropertyMetadata(WherigoActionsRes.ContainsExpression));
		}


		#region Dependency Properties

		public ObjectExpressionContainerAction<IWigoContainer> Container
		{
			get { return (ObjectExpressionContainerAction<IWigoContainer>)GetValue(ContainerProperty); }
			private set { SetValue(ContainerPropertyKey, value); }
		}
		private static readonly DependencyPropertyKey ItemPropertyKey;
		public static readonly DependencyProperty ItemProperty;
		public ObjectExpressionContainerAction<IWigoInventoryObject> Item
		{
			get { return (ObjectExpressionContainerAction<IWigoInventoryObject>)GetValue(ItemProperty); }
			private set { SetValue(ItemPropertyKey, value); }
		}


		public static readonly DependencyProperty ModeProperty;
		public ContainsExpressionMode Mode
		{
			get { return (ContainsExpressionMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}
		#endregion

		#region IExpressionAction members

		Type IExpressionAction.ExpressionValueType
		{
			get { return typeof(bool); }
		}

		#endregion

		#region XML

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<ContainsExpressionMode>("Mode", Mode);
			// Only the slot contents are saved, and XRead puts them back into the slots the
			// constructor already created.
			info.AddValue<IExpressionAction>("ItemContent", Item.Content);
			info.AddValue<IExpressionAction>("ContainerContent", Container.Content);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			Mode = info.GetValue<ContainsExpressionMode>("Mode");
			Item.Content = info.GetValue<IExpressionAction>("ItemContent");
			Container.Content = info.GetValue<IExpressionAction>("ContainerContent");
		}

		#endregion XML

		protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context, validationErrors);
			// Each slot validates itself first; then a missing or disabled container or item adds
			// one shared error.
			Item.Validate(context);
			Container.Validate(context);

			if ( !Container.HasEnabledContent || !Item.HasEnabledContent )
			{
				validationErrors.Add(WherigoActionsRes.ContainsExpression_ContainerAndItem);
			}
		}

		public ContainsExpressionAction()
		{
			Container = new ObjectExpressionContainerAction<IWigoContainer>();
			Container.SetParent(this);
			Item = new ObjectExpressionContainerAction<IWigoInventoryObject >();
			Item.SetParent(this);
		}

		#region Code Generation
		public LuaExpression GetLuaExpression(WigoLuaExportContext context)
        {
            // The call invokes Contains on the container's Lua expression with the item's
            // expression as its argument, so both slots need content at export.
            LuaExpression exp = new LuaFunctionCallExpression(Container.Content.GetLuaExpression(context), new LuaName("Contains"), Item.Content.GetLuaExpression(context));

            switch (Mode)
            {
                case ContainsExpressionMode.Contains:
                    return exp;

                case ContainsExpressionMode.NotContains:
                    // NotContains wraps that same call in a Lua not; any other mode throws
                    // ArgumentException.
                    return new LuaUnaryExpression { Expression = exp, Operator = LuaUnaryOperator.Not };


                default: throw new ArgumentException("Mode");
            }


        }
		#endregion Code Generation
	}
}
