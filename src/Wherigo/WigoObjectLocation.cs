using System;
using System.Windows;
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo
{
	/// <summary>
	/// ObjectLocation makes it easy for developers to keep track of where objects are, within a nested structure of Cartridges, Zones, Tasks etc. The object's location can either be specified in real world coordinates (lat/long) or relative to a container. The container and the given location can also be used to determine the object's coordinates at any point.
	/// </summary>
	public sealed class WigoObjectLocation : IWeakEventListener, IXSerializable
	{
		private IWigoContainer m_container;
		private WigoCoordinate? m_location;

		public IWigoContainer Container
		{
			get { return m_container; }
			// Each assignment registers through the weak event manager, so the container does not
			// keep this object alive.
			private set
			{
				m_container = value;
				WigoObjectRemovedEventManager.AddListener(m_container, this);
			}
		}

		public WigoCoordinate? Location
		{
			get { return m_location; }
		}

		public WigoObjectLocation()
		{
		}

		public WigoObjectLocation(IWigoContainer container, WigoCoordinate? location)
		{
			Container = container;
			m_location = location;
		}

		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			// Returning false reports an event from another manager as unhandled.
			if (managerType == typeof(WigoObjectRemovedEventManager))
			{
				OnContainerRemoved();
				return true;
			}
			return false;
		}

		public event EventHandler ContainerRemoved;

		private void OnContainerRemoved()
		{
			// The delegate is copied first so an unsubscribe between the check and the call cannot
			// cause a null call.
			var handler = ContainerRemoved;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
		
		#region IXSerializable Members

		public void XWrite(XSerializationInfo info)
		{
			info.AddValue("Container", Container);
			info.AddValue("Location", m_location);
		}

		/// <summary>
		/// Assigning through the Container setter makes a deserialized location listen for removal
		/// too.
		/// </summary>
		public void XRead(XSerializationInfo info)
		{
			Container = info.GetValue<IWigoContainer>("Container");
			m_location = info.GetValue<WigoCoordinate?>("Location");
		}

		#endregion
	}
}
