namespace LorroRex.LuaParser.Grammar
{
	/// <summary>
	/// A node of the parse tree, with its position in the source text.
	/// </summary>
	public partial class LuaNode
	{
		/// <summary>
		/// The source line of the node (1-based).
		/// </summary>
		public int Line { get; set; }

		/// <summary>
		/// The position of the node within its line (0-based).
		/// </summary>
		public int CharPositionInLine { get; set; }
	}
}
