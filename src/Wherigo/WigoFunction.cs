/*
 * Models a user function whose body is an event action. The action is saved, loaded and validated,
 * but the phased Lua export emits nothing for it. Its Lua code comes only from LuaUserExport,
 * which adds a method named after the object's Lua name.
 */
using System;
using LorroRex.Serialization;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.LuaParser.Dom;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo
{
    [Serializable]
	public class WigoFunction : WigoObject
	{
		private string m_eventName;
		private EventAction m_callAction;


		/// <summary>
		/// Obtient la méthode exécutée lorsque la fonction est appelée.
		/// </summary>
		public EventAction CallAction
		{
			get { return m_callAction; }
			// Every assignment, including the one in XRead, attaches the action to this owner
			// under the stored event name. A null value would throw here.
			private set
			{
				m_callAction = value;
				value.SetOwner(this, m_eventName);
			}
		}


		protected WigoFunction(string eventName)
		{
			// Must be set before CallAction, because the setter passes m_eventName to SetOwner.
			m_eventName = eventName;
			CallAction = new EventAction();
		}

		public WigoFunction() : this(WherigoRes.Function_Call)
		{
		}

		public override void Validate(WigoValidationContext context)
		{
			base.Validate(context);
			context.ValidateAction(this, CallAction);
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<EventAction>("CallAction", CallAction);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			CallAction = info.GetValue<EventAction>("CallAction");
		}

		public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
		{
		}

		public void LuaUserExport(WigoLuaExportContext context)
		{
			context.AddMethod(null, context.GetName(this).Name, CallAction, true);
		}
	}
}
