/*
 * Clones actions through serialization while sharing Wigo objects. Each WigoObjectBase value is
 * written as an index into a list, and reading returns that same instance instead of a copy.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
	public class WigoActionCloner : XSerializer
	{
		
		private List<WigoObjectBase> m_objects = new List<WigoObjectBase>();
		private static XName m_index = (XNamespace)"WigoActionCloner" + "index";

		protected override void SerializeValue(XElement element, object value)
		{
			WigoObjectBase wigoObject = value as WigoObjectBase;
			if (wigoObject != null)
			{
				// The first object gets index 0, the next 1, and so on, so one cloner must do both
				// passes.
				element.Add(new XAttribute(m_index, m_objects.Count));
				m_objects.Add(wigoObject);
			}
			else
				base.SerializeValue(element, value);
		}

		protected override object DeserializeValue(XElement element)
		{
			XAttribute attribute = element.Attribute(m_index);
			if (attribute != null)
				return m_objects[int.Parse(attribute.Value)];
			else
				return base.DeserializeValue(element);
		}
	}
}
