/*
 * Base for objects that can sit at a map location or in a container and be clicked. It holds a
 * location, a click action and the commands handled by its base class. A change callback tracks
 * the current location's ContainerRemoved event, so removing that container clears the location.
 * Reading follows the save order of location, commands and click action. Lua export builds the
 * constructor from the location, then sets the position and the OnClick handler.
 */
using System;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Wpf;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo
{
	public abstract class WigoVisibleInventoryObject : WigoVisibleCommandableContainer, IWigoInventoryObject
	{
		/// <summary>
		/// Clé de propriété de la dépendance ObjectLocation.
		/// </summary>
		public static readonly DependencyProperty ObjectLocationProperty = DependencyProperty.Register("ObjectLocation", typeof(WigoObjectLocation), typeof(WigoVisibleInventoryObject), new PropertyMetadata(null, new PropertyChangedCallback(OnObjectLocationChanged)));
		/// <summary>
		/// Assigned only through the private ClickAction setter, which attaches the owner.
		/// </summary>
		private EventAction m_clickAction;


		/// <summary>
		/// Obtient ou définit la position de l'objet.
		/// </summary>
		public WigoObjectLocation ObjectLocation
		{
			get { return (WigoObjectLocation)GetValue(ObjectLocationProperty); }
			set { SetValue(ObjectLocationProperty, value); }
		}

		/// <summary>
		/// Obtient la méthode exécutée lorsque l'objet est cliqué.
		/// </summary>
		public EventAction ClickAction
		{
			get { return m_clickAction; }
			private set
			{
				m_clickAction = value;
				value.SetOwner(this, WherigoRes.VisibleInventoryObject_Click);
			}
		}


		public WigoVisibleInventoryObject()
		{
			ClickAction = new EventAction();
		}

		public override void Validate(WigoValidationContext context)
		{
			base.Validate(context);
			context.ValidateAction(this, ClickAction);
		}

		private static void OnObjectLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Records the change for undo first. It then moves the ContainerRemoved subscription
			// from the old location to the new one, so only the current location can clear this
			// object.
			Wpf.UndoManager.DependencyPropertyChanged(d, e);
			WigoVisibleInventoryObject self = (WigoVisibleInventoryObject)d;
			if (e.OldValue != null)
			{
				((WigoObjectLocation)e.OldValue).ContainerRemoved -= self.OnObjectLocationContainerRemoved;
			}
			if (e.NewValue != null)
			{
				((WigoObjectLocation)e.NewValue).ContainerRemoved += self.OnObjectLocationContainerRemoved;
			}
		}

		private void OnObjectLocationContainerRemoved(object sender, EventArgs e)
		{
			// Going through the property fires OnObjectLocationChanged, which unsubscribes from
			// the removed location and records the change for undo.
			ObjectLocation = null;
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<WigoObjectLocation>("ObjectLocation", ObjectLocation);
			XWriteCommands(info);
			info.AddValue<EventAction>("ClickAction", ClickAction);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			ObjectLocation = info.GetValue<WigoObjectLocation>("ObjectLocation");
			XReadCommands(info);
			// Data saved without a click action keeps the empty action created by the constructor.
			if (info.ContainsValue("ClickAction"))
			{
				ClickAction = info.GetValue<EventAction>("ClickAction");
			}
		}

		protected void AddLuaConstructor(WigoLuaExportContext context, string typeName)
		{
			// With a location, the argument is a table of Cartridge and Container; without one,
			// only the cartridge identifier is passed.
			context.AddConstructor(this,
				new LuaFunctionCallExpression(
					new LuaMemberExpression(new LuaName("Wherigo"), new LuaName(typeName)),
					null,
					ObjectLocation != null ? new LuaTableConstructorExpression(new LuaFieldObject(new LuaName("Cartridge"), context.CartridgeIdentifier), new LuaFieldObject(new LuaName("Container"), context.GetName(ObjectLocation.Container))) : context.CartridgeIdentifier));
		}

		public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
		{
			base.LuaExport(phase, context);
			switch (phase)
			{
				case WigoLuaExportPhase.Content:
					// A missing location, or one whose Location has no value, exports
					// Wherigo.INVALID_ZONEPOINT.
					context.AddSetProperty(this, "ObjectLocation", (ObjectLocation != null && ObjectLocation.Location != null) ? ObjectLocation.Location.Value.GetLuaExpression() : new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("INVALID_ZONEPOINT")));
					break;
				case WigoLuaExportPhase.Functions:
					base.AddHandler(context, this, "OnClick", ClickAction);
					break;
			}
		}
	}
}
