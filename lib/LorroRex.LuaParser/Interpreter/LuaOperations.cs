using System;
using System.Globalization;

namespace LorroRex.LuaParser.Interpreter
{
	/// <summary>
	/// Lua 5.1 semantics of values: truth, arithmetic with string coercion, comparison and concatenation.
	/// </summary>
	public static class LuaOperations
	{
		/// <summary>
		/// Returns false for nil and false, true for every other value.
		/// </summary>
		public static bool IsTrue(object value)
		{
			// Only null (nil) and boolean false are false; 0, "" and every other value count as
			// true.
			return value != null && !(value is bool && !(bool)value);
		}

		/// <summary>
		/// Returns the Lua type name of a value.
		/// </summary>
		public static string TypeName(object value)
		{
			if (value == null) return "nil";
			if (value is bool) return "boolean";
			if (value is string) return "string";
			if (IsNumber(value)) return "number";
			if (value is ILuaFunction) return "function";
			if (value is ILuaContext) return "table";
			return "userdata";
		}

		internal static bool IsNumber(object value)
		{
			// These CLR numeric types count as Lua numbers; anything else, numeric strings
			// included, is not a number here.
			return value is double || value is int || value is long || value is float || value is decimal || value is short || value is byte;
		}

		/// <summary>
		/// Converts a number or numeric string to double; returns null when it is not one.
		/// </summary>
		public static double? ToNumber(object value)
		{
			if (IsNumber(value))
				return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			var s = value as string;
			if (s == null)
				return null;
			s = s.Trim();
			double d;
			// A "0x" prefix is read as an unsigned hexadecimal integer, so "0x1F" gives 31. A bare
			// "0x" or bad digits give null instead of falling through to the decimal parse.
			if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			{
				ulong hex;
				if (ulong.TryParse(s.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out hex))
					return hex;
				return null;
			}
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return d;
			return null;
		}

		/// <summary>
		/// Formats a value as Lua's <c>tostring</c> does for strings and numbers (integers without ".0").
		/// </summary>
		public static string ToString(object value)
		{
			if (value == null) return "nil";
			if (value is bool) return (bool)value ? "true" : "false";
			if (IsNumber(value))
			{
				double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				// Whole values below 1e15 in magnitude print with no decimal point (3.0 gives
				// "3"). Others use 14 significant digits (2.5 gives "2.5", 1e15 gives "1E+15").
				return d == Math.Floor(d) && Math.Abs(d) < 1e15 ? d.ToString("0", CultureInfo.InvariantCulture) : d.ToString("G14", CultureInfo.InvariantCulture);
			}
			return value.ToString();
		}

		/// <summary>
		/// Applies an arithmetic operator (<c>+ - * / % ^</c>) to two values.
		/// </summary>
		public static double Arithmetic(string op, object left, object right)
		{
			double? a = ToNumber(left), b = ToNumber(right);
			if (a == null || b == null)
				throw new InvalidOperationException("attempt to perform arithmetic on a " + TypeName(a == null ? left : right) + " value");
			double x = a.Value, y = b.Value;
			switch (op)
			{
				case "+": return x + y;
				case "-": return x - y;
				case "*": return x * y;
				case "/": return x / y;
				// Floored modulo: the result takes the divisor's sign. For example, -5 % 3 = -5 -
				// floor(-1.67)*3 = -5 + 6 = 1.
				case "%": return x - Math.Floor(x / y) * y;
				case "^": return Math.Pow(x, y);
			}
			throw new ArgumentException("Not an arithmetic operator: " + op, "op");
		}

		/// <summary>
		/// Lua equality: numbers by value, strings by content, other values by reference.
		/// </summary>
		public static bool AreEqual(object left, object right)
		{
			if (IsNumber(left) && IsNumber(right))
				return Convert.ToDouble(left, CultureInfo.InvariantCulture) == Convert.ToDouble(right, CultureInfo.InvariantCulture);
			// Strings and booleans compare by content, and never equal a number, so "1" ~= 1.
			if (left is string || left is bool)
				return left.Equals(right);
			return ReferenceEquals(left, right);
		}

		/// <summary>
		/// Lua order: compares two numbers or two strings; <paramref name="orEqual"/> gives <c>&lt;=</c>.
		/// </summary>
		public static bool IsLess(object left, object right, bool orEqual)
		{
			if (IsNumber(left) && IsNumber(right))
			{
				double x = Convert.ToDouble(left, CultureInfo.InvariantCulture), y = Convert.ToDouble(right, CultureInfo.InvariantCulture);
				return orEqual ? x <= y : x < y;
			}
			if (left is string && right is string)
			{
				// Ordinal comparison makes string order independent of the current culture.
				int c = string.CompareOrdinal((string)left, (string)right);
				return orEqual ? c <= 0 : c < 0;
			}
			throw new InvalidOperationException("attempt to compare " + TypeName(left) + " with " + TypeName(right));
		}

		/// <summary>
		/// Lua concatenation of two strings or numbers.
		/// </summary>
		public static string Concatenate(object left, object right)
		{
			// Both operands are checked before either is formatted, so a bad left operand is
			// reported first.
			foreach (object value in new[] { left, right })
				if (!(value is string) && !IsNumber(value))
					throw new InvalidOperationException("attempt to concatenate a " + TypeName(value) + " value");
			return ToString(left) + ToString(right);
		}
	}
}
