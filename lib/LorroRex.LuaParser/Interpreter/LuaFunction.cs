using System.Collections.Generic;
using LorroRex.LuaParser.Dom;

namespace LorroRex.LuaParser.Interpreter
{
	/// <summary>
	/// A function written in Lua: its parameters and its original DOM body, closed over the scope that created it.
	/// </summary>
	public class LuaFunction : ILuaFunction
	{
		/// <summary>
		/// Creates a function; <paramref name="scope"/> is the scope its body sees.
		/// </summary>
		public LuaFunction(IEnumerable<LuaName> parameters, LuaCollection<LuaStatement> statements, ILuaContext scope)
		{
			Parameters = new List<LuaName>(parameters);
			Statements = statements;
			Scope = scope;
		}

		/// <summary>
		/// Gets the parameters (<c>self</c> first for a method; a vararg parameter is the name <c>...</c>).
		/// </summary>
		public IList<LuaName> Parameters { get; private set; }

		/// <summary>
		/// Gets the body, the statements of the parsed function.
		/// </summary>
		public LuaCollection<LuaStatement> Statements { get; private set; }

		/// <summary>
		/// Gets the scope the function was created in.
		/// </summary>
		public ILuaContext Scope { get; private set; }

		/// <summary>
		/// Runs the body with the arguments bound to the parameters and returns the values of its <c>return</c>.
		/// </summary>
		public object[] Call(object[] args)
		{
			var scope = new LuaDictionaryContext(Scope, null);
			for (int i = 0; i < Parameters.Count; i++)
			{
				string name = Parameters[i].Name;
				if (name == LuaInterpreter.Vararg)
				{
					var rest = new List<object>();
					for (int j = i; j < args.Length; j++)
						rest.Add(args[j]);
					scope.SetLocal(name, rest.ToArray());
				}
				else
					scope.SetLocal(name, i < args.Length ? args[i] : null);
			}
			return new LuaInterpreter(LuaEvalOptions.None).Run(Statements, scope);
		}
	}
}
