/*
 * Converts values assigned to Guid-typed properties of Lua-visible model objects; other target
 * types use the base conversion.
 */
using System;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser.Interpreter;

namespace LorroRex.Urwigo.Wherigo.LuaModel
{
	public abstract class BaseObject : LuaHybridCliTable
	{
		/// <summary>
		/// Values that are not already a Guid are parsed from their ToString text, so malformed
		/// text makes the Guid constructor throw.
		/// </summary>
		protected Guid ConvertGuid(Object value)
		{
			if (value == null)
				return Guid.Empty;
			else if (value is Guid)
				return (Guid)value;
			else
				return new Guid(value.ToString());
		}

		protected override Object ConvertSetValue(String propertyName, Object value, Type targetType)
		{
			if (targetType == typeof(Guid))
				return ConvertGuid(value);
			else
				return base.ConvertSetValue(propertyName, value, targetType);
		}
	}
}
