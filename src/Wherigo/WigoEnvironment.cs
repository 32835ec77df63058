/*
 * Fixed, non-removable model object for the device environment; only its identifier is validated.
 */
using System;
using System.Windows;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo
{
	public sealed class WigoEnvironment : WigoObjectBase
	{
		WigoObjectCollection<IWigoInventoryObject> m_inventory = new WigoObjectCollection<IWigoInventoryObject>();

		/// <summary>
		/// Gives Identifier a default of "Env" for this type and a coerce callback that returns the
		/// value the property currently reads rather than the requested one.
		/// </summary>
		static WigoEnvironment()
		{
			WigoObjectBase.IdentifierProperty.OverrideMetadata(typeof(WigoEnvironment), new PropertyMetadata("Env", null, CoerceIdentifier));
		}

		private static Object CoerceIdentifier(DependencyObject d, Object originalValue)
		{
			return ((WigoEnvironment)d).Identifier;
		}

		public String Name
		{
			get { return WherigoRes.Environment; }
		}

		/// <summary>
		/// Each of these four properties returns its own name as text and is marked read-only for
		/// code use.
		/// </summary>
		[WigoCodeProperty(IsReadonly = true)]
		public String Platform
		{
			get { return "Platform"; }
		}

		[WigoCodeProperty(IsReadonly = true)]
		public String DeviceID
		{
			get { return "DeviceID"; }
		}

		[WigoCodeProperty(IsReadonly = true)]
		public String Device
		{
			get { return "Device"; }
		}

		[WigoCodeProperty(IsReadonly = true)]
		public String Version
		{
			get { return "Version"; }
		}

		public override void Validate(WigoValidationContext context)
		{
			base.Validate(context);
			context.ValidateIdentifier(null, this);
		}

		protected override void OnRemoved()
		{
			throw new InvalidOperationException("Env cannot be removed");
		}
	}
}
