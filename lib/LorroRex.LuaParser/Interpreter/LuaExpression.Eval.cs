using LorroRex.LuaParser.Interpreter;

namespace LorroRex.LuaParser.Dom
{
	public abstract partial class LuaExpression
	{
		/// <summary>
		/// Evaluates the expression in <paramref name="context"/> and returns its (first) value, null for nil.
		/// With <see cref="LuaEvalOptions.Static"/> no code runs: calls give nil, and so does anything that cannot be resolved.
		/// </summary>
		public virtual object Eval(LuaEvalOptions options, ILuaContext context)
		{
			return new LuaInterpreter(options).EvaluateSafe(this, context);
		}
	}

	public partial class LuaChunk
	{
		/// <summary>
		/// Runs the statements of the chunk: assignments to undeclared names go to <paramref name="globals"/>, locals
		/// to the chunk's own scope. Returns the values of a top-level <c>return</c> (empty for none). Errors are
		/// <see cref="LorroRex.LuaParser.Exceptions.LuaRuntimeException"/>s with the position of the failing statement.
		/// </summary>
		public object[] Execute(ILuaContext globals)
		{
			return new LuaInterpreter(LuaEvalOptions.None).Run(Statements, globals);
		}
	}
}
