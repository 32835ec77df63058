/*
 * An XSerializer that can treat Wigo objects of the same runtime type and name as one object, but
 * only when constructed with removeDuplicatesByName. With the flag set, it swaps in a name-based
 * comparer for the serialization backlog. Before serializing the root cartridge, it also trains
 * that backlog with the cartridge's zones, items, characters, tasks and inputs. Without the flag,
 * both overrides fall back to base behaviour.
 */
using System;
using System.Collections.Generic;
using LorroRex.Serialization;
using System.Xml.Linq;

namespace LorroRex.Urwigo.Wherigo
{
public class WigoXSerializer : XSerializer
{
	private Boolean m_removeDuplicatesByName;

	private
	class DuplicatesEqualityComparer : IEqualityComparer<object>
	{

		new public static readonly DuplicatesEqualityComparer Instance = new DuplicatesEqualityComparer();

		/// <summary>
		/// Two distinct zones both named "Start" compare equal, while a zone and an item both named
		/// "Start" do not. Every other pair falls back to reference identity.
		/// </summary>
		Boolean IEqualityComparer<object>.Equals(object x, object y)
		{
			if (x is WigoObject && y is WigoObject && x.GetType().Equals(y.GetType()))
			{
				var xx = (WigoObject) x;
				var yy = (WigoObject) y;
				return xx.Name == yy.Name;
			}
			else
			{
				return object.ReferenceEquals(x, y);
			}
		}

		int IEqualityComparer<object>.GetHashCode(object obj)
		{
			if (obj is WigoObject)
			{
				var o = (WigoObject) obj;
				// Type and name are mixed so that objects equal under Equals always get the same
				// hash.
				return o.GetType().GetHashCode() ^ o.Name.GetHashCode();
			}
			else
			{
				// RuntimeHelpers.GetHashCode gives the identity hash, matching the ReferenceEquals
				// branch even when a type overrides GetHashCode.
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
			}
		}

	}

	public
	WigoXSerializer(Boolean removeDuplicatesByName)
	{
		m_removeDuplicatesByName = removeDuplicatesByName;
	}

	protected override
	IEqualityComparer<object> CreateSerializationBacklogComparer()
	{
		if (m_removeDuplicatesByName)
			return DuplicatesEqualityComparer.Instance; 
		else
			return base.CreateSerializationBacklogComparer();
	}

	protected override
	void SerializeValue(XElement element, Object value)
	{
		// Runs only for the root element, whose value is cast to WigoCartridge, and only when
		// duplicate removal is on.
		if (m_removeDuplicatesByName && element == RootElement)
		{
			var cartridge = (WigoCartridge) value;

			foreach (var i in cartridge.Zones)
				TrainSerializationBacklog(i);
				
			foreach (var i in cartridge.Items)
				TrainSerializationBacklog(i);
				
			foreach (var i in cartridge.Characters)
				TrainSerializationBacklog(i);
				
			foreach (var i in cartridge.Tasks)
				TrainSerializationBacklog(i);
				
			foreach (var i in cartridge.Inputs)
				TrainSerializationBacklog(i);
		}
		
		base.SerializeValue(element, value);
	}

}

}
