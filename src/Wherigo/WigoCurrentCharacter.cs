/*
 * Stands for the current character rather than a fixed one. It reuses the character class, but it
 * exports under the fixed identifier currentCharacter and shows only the Identifier property in
 * the property editor. An action that refers to it is flagged while the cartridge has no
 * characters. The cartridge's first character is its default value.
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
	public class WigoCurrentCharacter : WigoCharacter, IPropertyEditorFilterTarget, IWigoCurrentObject
	{
		static WigoCurrentCharacter()
		{
			// Gives this type its own default Name, taken from the localized resources.
			WigoObject.NameProperty.OverrideMetadata(typeof(WigoCurrentCharacter), new PropertyMetadata(WherigoRes.WigoCharacterCurrent_Name));
		}

		public override void XRead(LorroRex.Serialization.XSerializationInfo info)
		{
			// Goes through BaseXRead rather than base.XRead, so the Gender read in
			// WigoCharacter.XRead is bypassed.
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
			// Only the count is checked; with zero characters, GetDefaultValue would return null
			// as well.
			if (parentContext.Cartridge.Characters.Count == 0)
			{
				validationErrors.Add(WherigoRes.WigoCurrentCharacter_NoCharacters);
			}
		}

		public WigoObjectBase GetDefaultValue(WigoCartridge cartridge)
		{
			// Null when the cartridge has no characters.
			return cartridge.Characters.FirstOrDefault();
		}

		public override void Validate(WigoValidationContext context)
		{
			// Replaces the base Validate, so only the fixed identifier currentCharacter is checked
			// and the click action is not validated.
			context.ValidateIdentifier(null, this, "currentCharacter");
		}

		IList<PropertyDescriptor> IPropertyEditorFilterTarget.FilterProperties(IList<PropertyDescriptor> properties)
		{
			return WigoCurrentObject.FilterProperties(properties);
		}
	}
}
