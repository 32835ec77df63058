using LorroRex.LuaParser.Grammar;

namespace LorroRex.LuaParser.Dom
{
	public abstract partial class LuaStatement
	{
		/// <summary>
		/// Gets or sets the parse-tree node the statement was read from (null for statements built in code).
		/// </summary>
		public LuaNode Node { get; set; }
	}
}
