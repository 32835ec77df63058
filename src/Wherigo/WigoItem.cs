/*
 * Models an item with Locked and Opened flags, both false by default, on top of the visible
 * inventory object. Serialization handles the two flags after the base data, under matching keys.
 * Lua export emits a Wherigo.ZItem constructor in the declaration phase and sets both flags in the
 * content phase.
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
	public class WigoItem : WigoVisibleInventoryObject
	{
		public static readonly DependencyProperty LockedProperty = DependencyProperty.Register("Locked", typeof(bool), typeof(WigoItem), new PropertyMetadata(false));
		public static readonly DependencyProperty OpenedProperty = DependencyProperty.Register("Opened", typeof(bool), typeof(WigoItem), new PropertyMetadata(false));

		[WigoCodeProperty]
		public bool Locked
		{
			get { return (bool)GetValue(LockedProperty); }
			set { SetValue(LockedProperty, value); }
		}

		[WigoCodeProperty]
		public bool Opened
		{
			get { return (bool)GetValue(OpenedProperty); }
			set { SetValue(OpenedProperty, value); }
		}

		public override void XWrite(LorroRex.Serialization.XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<bool>("Locked", Locked);
			info.AddValue<bool>("Opened", Opened);
		}

		public override void XRead(LorroRex.Serialization.XSerializationInfo info)
		{
			base.XRead(info);
			// Unlike the ClickAction read in the base class, these keys are read without a
			// ContainsValue check.
			Locked = info.GetValue<bool>("Locked");
			Opened = info.GetValue<bool>("Opened");
		}

		public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
		{
			// The base export runs first, so the location, the click handler and the base content
			// come out before the item's own flags in each phase.
			base.LuaExport(phase, context);

			switch (phase)
			{
				case WigoLuaExportPhase.Declaration:
					AddLuaConstructor(context, "ZItem");
					break;

				case WigoLuaExportPhase.Content:
					context.AddSetProperty(this, "Locked", new LuaValueExpression(Locked));
					context.AddSetProperty(this, "Opened", new LuaValueExpression(Opened));
					break;
			}
		}
	}
}
