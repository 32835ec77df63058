using System;
using System.Globalization;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo
{
	/// <summary>
	/// Represents a distance with its unit.
	/// </summary>
	public struct WigoDistance : IXSerializable, IEquatable<WigoDistance>
	{
		/// <summary>
		/// Value is in the unit held by m_unit. A negative value stands for no range, so it is not
		/// clamped here.
		/// </summary>
		private double m_value;
		private WigoDistanceUnit m_unit;

		/// <summary>
		/// Creates a distance.
		/// </summary>
		/// <param name="value">Distance in the given unit; a negative value means no range.</param>
		/// <param name="unit">Unit of the distance.</param>
		public WigoDistance(double value, WigoDistanceUnit unit)
		{
			m_value = value;
			m_unit = unit;
		}

		/// <summary>
		/// Gets the distance in its unit.
		/// </summary>
		public double Value
		{
			get { return m_value; }
		}

		/// <summary>
		/// Gets the unit of the distance.
		/// </summary>
		public WigoDistanceUnit Unit
		{
			get { return m_unit; }
		}

		#region IXSerializable Members

		public void XWrite(XSerializationInfo info)
		{
			info.AddValue("Value", m_value);
			info.AddValue("Unit", m_unit);
		}

		public void XRead(XSerializationInfo info)
		{
			m_value = info.GetValue<Double>("Value");
			m_unit = info.GetValue<WigoDistanceUnit>("Unit");
		}

		#endregion

		/// <summary>
		/// Gets the Lua expression Distance(value, "unit") that the cartridge uses for this distance.
		/// </summary>
		public LuaExpression GetLuaExpression()
		{
			// The unit is written as its enum member name in lower case, so renaming a
			// WigoDistanceUnit member changes the exported Lua.
			return new LuaFunctionCallExpression(
				new LuaName("Distance"),
				null,
				new LuaExpression[]
				{
					new LuaValueExpression(m_value),
					new LuaValueExpression(m_unit.ToString().ToLowerInvariant()),
				});
		}

		public override String ToString()
		{
			// Uses the current culture, so this text is for display only and must not be parsed or
			// written to Lua.
			return m_value.ToString(CultureInfo.CurrentCulture) + " " + m_unit;
		}

		public bool Equals(WigoDistance other)
		{
			// Exact double comparison: a NaN value never equals itself, so such distances never
			// compare equal.
			return m_value == other.m_value && m_unit == other.m_unit;
		}

		public override bool Equals(object obj)
		{
			return obj is WigoDistance && Equals((WigoDistance)obj);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode() ^ m_unit.GetHashCode();
		}

		public static bool operator ==(WigoDistance x, WigoDistance y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(WigoDistance x, WigoDistance y)
		{
			return !x.Equals(y);
		}
	}
}
