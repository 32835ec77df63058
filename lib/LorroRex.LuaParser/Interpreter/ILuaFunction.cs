using System;

namespace LorroRex.LuaParser.Interpreter
{
	/// <summary>
	/// A callable Lua value.
	/// </summary>
	public interface ILuaFunction
	{
		/// <summary>
		/// Calls the function with the given arguments and returns its results (empty for none).
		/// </summary>
		object[] Call(object[] args);
	}

	/// <summary>
	/// A function written in C# and offered to Lua code (<c>require</c>, constructors of the Wherigo table, ...).
	/// </summary>
	public class LuaClrFunction : ILuaFunction
	{
		private readonly Func<object[], object> m_function;

		/// <summary>
		/// Wraps a delegate that takes the Lua arguments and returns one value (null for nil).
		/// </summary>
		public LuaClrFunction(Func<object[], object> function)
		{
			m_function = function;
		}

		/// <inheritdoc/>
		public object[] Call(object[] args)
		{
			return new[] { m_function(args) };
		}
	}
}
