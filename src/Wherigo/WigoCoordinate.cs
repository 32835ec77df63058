/*
 * A latitude/longitude value in decimal degrees that parses free-form text, formats itself with
 * hemisphere letters, serializes its two numbers and emits a Lua ZonePoint call. TryParse tries a
 * pattern with hemisphere letters after the numbers, then one with letters before them. It then
 * extracts degree, minute and second groups, range-checks them and folds them into signed decimal
 * degrees. Parse and the culture-less overloads all route through that TryParse. Equality compares
 * both doubles exactly.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo
{
	/// <summary>
	/// Represents WGS84 coordinate.
	/// </summary>
	public struct WigoCoordinate : IXSerializable, IEquatable<WigoCoordinate>
	{
		#region Parsing

		/// <summary>
		/// Letters after the numbers, e.g. "50 30 N, 14 15 E"; numbers may use comma or dot
		/// decimals, and the two halves are split by whitespace, a comma or a semicolon.
		/// </summary>
		private static readonly Regex m_regex1 = new Regex(
			@"^\s*" +
			@"(?<lat>-?\d+(?:[,.]\d+)?)\s*" +
			@"(?<lat2>-?\d+(?:[,.]\d+)?)?\s*" +
			@"(?<lat3>-?\d+(?:[,.]\d+)?)?\s*" +
			@"(?<latd>[NS]?)" +
			@"(?:\s+|\s*[,;]\s*)" +
			@"(?<lon>-?\d+(?:[,.]\d+)?)\s*" +
			@"(?<lon2>-?\d+(?:[,.]\d+)?)?\s*" +
			@"(?<lon3>-?\d+(?:[,.]\d+)?)?\s*" +
			@"(?<lond>[WE]?)\s*$",
			RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

		/// <summary>
		/// Letters before the numbers, e.g. "N 50 30 E 14 15"; this pattern is tried only when
		/// m_regex1 fails.
		/// </summary>
		private static readonly Regex m_regex2 = new Regex(
			@"^\s*" +
			@"(?<latd>[NS]?)\s*" +
			@"(?<lat>-?\d+(?:[,.]\d+)?)\s*" +
			@"(?<lat2>-?\d+(?:[,.]\d+)?)?\s*" +
			@"(?<lat3>-?\d+(?:[,.]\d+)?)?" +
			@"(?:\s+|\s*[,;]\s*)" +
			@"(?<lond>[WE]?)\s*" +
			@"(?<lon>-?\d+(?:[,.]\d+)?)\s*" +
			@"(?<lon2>-?\d+(?:[,.]\d+)?)?\s*" +
			@"(?<lon3>-?\d+(?:[,.]\d+)?)?\s*$",
			RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

		public static WigoCoordinate Parse(String value)
		{
			return Parse(value, CultureInfo.CurrentCulture);
		}

		public static WigoCoordinate Parse(String value, IFormatProvider provider)
		{
			WigoCoordinate result;
			if (!TryParse(value, provider, out result))
				throw new FormatException("Value is not in correct format");

			return result;
		}

		public static Boolean TryParse(String value, out WigoCoordinate coord)
		{
			return TryParse(value, CultureInfo.CurrentCulture, out coord);
		}

		private static Boolean ParseNumber(String text, IFormatProvider provider, out Double value)
		{
			// Tries the caller's culture first, then the invariant culture, so "50.5" still parses
			// when the caller's decimal separator is a comma.
			if (!Double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, provider, out value))
			{
				if (!Double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value))
				{
					value = 0.0;
					return false;
				}
			}
			return true;
		}

		public static Boolean TryParse(String value, IFormatProvider provider, out WigoCoordinate coord)
		{
			coord = new WigoCoordinate();

			Match match = m_regex1.Match(value);
			if (!match.Success)
				match = m_regex2.Match(value);

			if (!match.Success)
				return false;

			// Minutes and seconds default to zero when their optional groups did not match.
			Double lat; Double lat2 = 0.0, lat3 = 0.0;
			Double lon; Double lon2 = 0.0, lon3 = 0.0;

			if (!ParseNumber(match.Groups["lat"].Value, provider, out lat))
				return false;

			if (match.Groups["lat2"].Success && !ParseNumber(match.Groups["lat2"].Value, provider, out lat2))
				return false;

			if (match.Groups["lat3"].Success && !ParseNumber(match.Groups["lat3"].Value, provider, out lat3))
				return false;

			if (!ParseNumber(match.Groups["lon"].Value, provider, out lon))
				return false;

			if (match.Groups["lon2"].Success && !ParseNumber(match.Groups["lon2"].Value, provider, out lon2))
				return false;

			if (match.Groups["lon3"].Success && !ParseNumber(match.Groups["lon3"].Value, provider, out lon3))
				return false;

			// Degrees are range-checked before minutes and seconds are added; minutes and seconds
			// must each lie in [0, 60).
			if (lat < -90.0 || lat > 90.0 || lon < -180.0 || lon > 180.0)
				return false;

			if (lat2 < 0.0 || lat2 >= 60.0 || lon2 < 0.0 || lon2 >= 60.0)
				return false;

			if (lat3 < 0.0 || lat3 >= 60.0 || lon3 < 0.0 || lon3 >= 60.0)
				return false;

			String latd = match.Groups["latd"].Value.ToUpper();
			String lond = match.Groups["lond"].Value.ToUpper();

			// Hemisphere letters must appear on both halves or on neither; when letters are
			// present the numbers must be non-negative, and S or W flips the sign.
			if (latd.Length == lond.Length)
			{
				if (latd.Length > 0)
				{
					if (lat < 0.0 || lon < 0.0)
						return false;

					if (latd == "S")
						lat = -lat;

					if (lond == "W")
						lon = -lon;
				}
			}
			else
			{
				return false;
			}

			// Minutes and seconds take the sign of the degrees, e.g. "50 30 S, 14 15 E" gives -50
			// - 30/60 = -50.5 and 14 + 15/60 = 14.25.
			coord = new WigoCoordinate(lat + lat2 / 60.0 * MySign(lat) + lat3 / 3600.0 * MySign(lat), lon + lon2 / 60.0 * MySign(lon) + lon3 / 3600.0 * MySign(lon));
			return true;
		}

		/// <summary>
		/// Unlike Math.Sign, this returns -1 for negative zero (1/-0.0 is negative infinity) and 1
		/// for positive zero, so a negative-zero degree value still makes minutes and seconds
		/// subtract.
		/// </summary>
		private static Double MySign(Double value)
		{
			if (value < 0.0 || (value == 0.0 && Double.IsNegativeInfinity(1.0 / value)))
				return -1.0;
			else
				return 1.0;
		}

		#endregion

		private Double m_latitude;
		private Double m_longitude;

		public Double Latitude
		{
			get { return m_latitude; }
			set { m_latitude = value; }
		}

		public double Longitude
		{
			get { return m_longitude; }
			set { m_longitude = value; }
		}

		public WigoCoordinate(Double latitude, Double longitude)
		{
			m_latitude = latitude;
			m_longitude = longitude;
		}

		/// <summary>
		/// Writes absolute values followed by N/S and E/W, e.g. -50.5, 14.25 gives "50.5S 14.25E",
		/// a form m_regex1 accepts when read back with the same provider.
		/// </summary>
		public String ToString(IFormatProvider provider)
		{
			StringBuilder sb = new StringBuilder();

			if (m_latitude < 0.0)
			{
				sb.Append((-m_latitude).ToString(provider));
				sb.Append("S");
			}
			else
			{
				sb.Append(m_latitude.ToString(provider));
				sb.Append("N");
			}

			sb.Append(" ");

			if (m_longitude < 0.0)
			{
				sb.Append((-m_longitude).ToString(provider));
				sb.Append("W");
			}
			else
			{
				sb.Append(m_longitude.ToString(provider));
				sb.Append("E");
			}

			return sb.ToString();
		}

		public override String ToString()
		{
			return ToString(CultureInfo.CurrentCulture);
		}

		#region IXSerializable Members

		/// <summary>
		/// The key names written here must match those read in XRead exactly, so changing either
		/// spelling stops stored values from being read back.
		/// </summary>
		public void XWrite(XSerializationInfo info)
		{
			info.AddValue("Latitude", m_latitude);
			info.AddValue("Longtitude", m_longitude);
		}

		public void XRead(XSerializationInfo info)
		{
			m_latitude = info.GetValue<Double>("Latitude");
			m_longitude = info.GetValue<Double>("Longtitude");
		}

		#endregion

		public LuaExpression GetLuaExpression()
		{
			return GetLuaExpression(0.0);
		}

		/// <summary>
		/// Builds the Lua call ZonePoint(latitude, longitude, angle); the parameterless overload
		/// passes an angle of 0.
		/// </summary>
		public LuaExpression GetLuaExpression(double angle)
		{
			return new LuaFunctionCallExpression(
				new LuaName("ZonePoint"),
				null,
				new LuaExpression[] 
				{
					new LuaValueExpression(m_latitude),
					new LuaValueExpression(m_longitude),
					new LuaValueExpression(angle),
				});
		}

		/// <summary>
		/// Compares the doubles exactly, so values that differ only by rounding are unequal;
		/// GetHashCode XORs both components' hashes, which stays consistent with this.
		/// </summary>
		public bool Equals(WigoCoordinate other)
		{
			return m_latitude == other.m_latitude && m_longitude == other.m_longitude;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is WigoCoordinate))
				return false;
			else
				return Equals((WigoCoordinate)obj);
		}

		public override int GetHashCode()
		{
			return m_latitude.GetHashCode() ^ m_longitude.GetHashCode();
		}

		public static bool operator ==(WigoCoordinate x, WigoCoordinate y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(WigoCoordinate x, WigoCoordinate y)
		{
			return !x.Equals(y);
		}
	}
}
