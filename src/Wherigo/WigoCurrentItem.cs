/*
 * Stands for the current item rather than a fixed one. It reuses the item class, but it exports
 * under the fixed identifier currentItem and shows only the Identifier property in the property
 * editor. An action that refers to it is flagged while the cartridge has no items. The cartridge's
 * first item is its default value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.Serialization;
using LorroRex.Urwigo;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Wpf.Controls;

namespace LorroRex.Urwigo.Wherigo
{
    [Serializable]
	public class WigoCurrentItem : WigoItem, IPropertyEditorFilterTarget, IWigoCurrentObject
	{
		static WigoCurrentItem()
		{
			// Gives this type its own default Name, taken from the localized resources.
			WigoObject.NameProperty.OverrideMetadata(typeof(WigoCurrentItem), new PropertyMetadata(WherigoRes.WigoItemCurrent_Name));
		}

		public override void XRead(LorroRex.Serialization.XSerializationInfo info)
		{
			// Goes through BaseXRead rather than base.XRead, so the Locked and Opened reads in
			// WigoItem.XRead are bypassed.
			BaseXRead(info);
		}

		public override void XWrite(LorroRex.Serialization.XSerializationInfo info)
		{
			BaseXWrite(info);
		}

		public override void ValidateActionReference(LorroRex.Urwigo.Wherigo.Actions.WigoActionBase action, LorroRex.Diagrams.ActionValidationContext context, LorroRex.Diagrams.ActionValidationErrorCollection validationErrors)
		{
			base.ValidateActionReference(action, context, validationErrors);

			var parentContext = ((WigoActionValidationContext)context).ParentContext;
			// Only the count is checked; with zero items, GetDefaultValue would return null as
			// well.
			if (parentContext.Cartridge.Items.Count == 0)
			{
				validationErrors.Add(WherigoRes.WigoCurrentItem_NoItems);
			}
		}

		public WigoObjectBase GetDefaultValue(WigoCartridge cartridge)
		{
			return cartridge.Items.FirstOrDefault();
		}

		public override void Validate(WigoValidationContext context)
		{
			// Replaces the base Validate, so only the fixed identifier currentItem is checked and
			// the click action is not validated.
			context.ValidateIdentifier(null, this, "currentItem");
		}

		IList<PropertyDescriptor> IPropertyEditorFilterTarget.FilterProperties(IList<PropertyDescriptor> properties)
		{
			return WigoCurrentObject.FilterProperties(properties);
		}
	}
}
