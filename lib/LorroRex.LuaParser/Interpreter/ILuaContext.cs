using System.Collections.Generic;

namespace LorroRex.LuaParser.Interpreter
{
	/// <summary>
	/// Anything with Lua fields: scopes, plain tables and CLR-backed tables.
	/// </summary>
	public interface ILuaContext : IEnumerable<LuaField>
	{
		/// <summary>
		/// Returns the value stored under <paramref name="key"/>, or null (nil) when there is none.
		/// </summary>
		object GetValue(object key);

		/// <summary>
		/// Stores <paramref name="value"/> under <paramref name="key"/>; null (nil) removes the field.
		/// </summary>
		void SetValue(object key, object value);
	}

	/// <summary>
	/// One key/value pair of a context.
	/// </summary>
	public struct LuaField
	{
		/// <summary>
		/// Gets the key (a string for names, a double for positions).
		/// </summary>
		public object Key { get; private set; }

		/// <summary>
		/// Gets the value.
		/// </summary>
		public object Value { get; private set; }

		/// <summary>
		/// Creates a field.
		/// </summary>
		public LuaField(object key, object value)
		{
			Key = key;
			Value = value;
		}
	}

	/// <summary>
	/// Options of <c>LuaExpression.Eval</c>.
	/// </summary>
	[System.Flags]
	public enum LuaEvalOptions
	{
		/// <summary>Full evaluation: functions are called.</summary>
		None = 0,

		/// <summary>Evaluation without running code: calls give nil, unresolvable lookups give nil instead of failing.</summary>
		Static = 1,
	}
}
