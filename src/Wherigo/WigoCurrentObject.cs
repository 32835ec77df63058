/*
 * Helpers shared by the current-object types. One is a property filter that hides everything
 * except Identifier unless it is blocked; the other looks up the Lua name of an object's default
 * value. Blocking uses a static counter: each helper returned by BlockPropertiesFilter raises it
 * by one until that helper is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LorroRex.Serialization;
using LorroRex.Urwigo;
using LorroRex.LuaParser.Dom;

namespace LorroRex.Urwigo.Wherigo
{
	public static class WigoCurrentObject
	{
		private static int m_propertiesFilterRef;

		public static IDisposable BlockPropertiesFilter()
		{
			return new PropertiesFilterHelper();
		}

		public static IList<PropertyDescriptor> FilterProperties(IList<PropertyDescriptor> properties)
		{
			// Zero means no block is open. Two nested blocks give 2, and filtering resumes only
			// once both are disposed.
			if (m_propertiesFilterRef == 0)
			{
				return properties.Where(x => x.Name == "Identifier").ToArray();
			}
			else
			{
				return properties;
			}
		}

		public static string GetDefaultValueName(this IWigoCurrentObject self, WigoLuaExportContext context)
		{
			var defaultValue = self.GetDefaultValue(context.Cartridge);
			if (defaultValue == null)
			{
				// The caller gets null when the cartridge holds no matching object.
				return null;
			}
			else
			{
				return context.GetName(defaultValue).Name;
			}
		}

		private class PropertiesFilterHelper : IDisposable
		{
			private bool m_disposed;


			public PropertiesFilterHelper()
			{
				m_propertiesFilterRef++;
			}

			public void Dispose()
			{
				// The flag turns a repeated Dispose into a no-op, so one helper never lowers the
				// counter twice.
				if (!m_disposed)
				{
					m_propertiesFilterRef--;
					m_disposed = true;
				}
			}
		}
	}
}
