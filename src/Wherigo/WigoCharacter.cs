/*
 * Models a non-player character for the cartridge. It adds a gender to the visible inventory
 * object, kept as a dependency property that defaults to Male. Serialization and Lua export each
 * run the base class first and then add the gender. Export emits a Wherigo.ZCharacter constructor
 * in the declaration phase, and in the content phase it sets the gender and a fixed NPC type.
 */
using System;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Wpf.Controls;

namespace LorroRex.Urwigo.Wherigo
{
    [Serializable]
	public class WigoCharacter : WigoVisibleInventoryObject
	{
		public static readonly DependencyProperty GenderProperty = DependencyProperty.Register("Gender", typeof(WigoCharacterGender), typeof(WigoCharacter), new PropertyMetadata(WigoCharacterGender.Male));

		[WigoCodeProperty]
		public WigoCharacterGender Gender
		{
			get { return (WigoCharacterGender)GetValue(GenderProperty); }
			set { SetValue(GenderProperty, value); }
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<WigoCharacterGender>("Gender", Gender);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			Gender = info.GetValue<WigoCharacterGender>("Gender");
		}

		public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
		{
			base.LuaExport(phase, context);

            switch (phase)
            {
                case WigoLuaExportPhase.Declaration:
					AddLuaConstructor(context, "ZCharacter");
                    break;

                case WigoLuaExportPhase.Content:
					// The enum's name, such as Male, is the value exported for Gender.
					context.AddSetProperty(this, "Gender", new LuaValueExpression(Gender.ToString()));
					context.AddSetProperty(this, "Type", new LuaValueExpression("NPC"));
					break;
            }
		}
	}
}
