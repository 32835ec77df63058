using System.Collections.Generic;

namespace LorroRex.LuaParser.Grammar
{
	/// <summary>
	/// Kind of a <see cref="LuaNode"/> of the parse tree.
	/// </summary>
	public enum LuaNodeType
	{
		/// <summary>Whole text; children: the statements.</summary>
		Chunk,
		/// <summary>Statement list of a block.</summary>
		Block,
		/// <summary><c>local names [= exps]</c>; children: NameList, ExpressionList.</summary>
		Local,
		/// <summary><c>local function f body</c>; children: Name, FunctionBody.</summary>
		LocalFunction,
		/// <summary><c>vars = exps</c>; children: VariableList, ExpressionList.</summary>
		Assignment,
		/// <summary>A function call used as a statement; child: the call.</summary>
		CallStatement,
		/// <summary><c>do block end</c>; child: Block.</summary>
		Do,
		/// <summary><c>while exp do block end</c>; children: condition, Block.</summary>
		While,
		/// <summary><c>repeat block until exp</c>; children: Block, condition.</summary>
		Repeat,
		/// <summary><c>if</c>; children: condition, Block, ElseIf*, Else?.</summary>
		If,
		/// <summary><c>elseif exp then block</c>; children: condition, Block.</summary>
		ElseIf,
		/// <summary><c>else block</c>; child: Block.</summary>
		Else,
		/// <summary><c>for n = a, b[, c] do block end</c>; children: Name, ExpressionList, Block.</summary>
		NumericFor,
		/// <summary><c>for names in exps do block end</c>; children: NameList, ExpressionList, Block.</summary>
		GenericFor,
		/// <summary><c>function a.b:c body</c>; children: FunctionName, FunctionBody.</summary>
		Function,
		/// <summary>Name of a function statement; children: the path names, then a MethodName if any.</summary>
		FunctionName,
		/// <summary>Method part (<c>:name</c>) of a function name; Text: the name.</summary>
		MethodName,
		/// <summary><c>return [exps]</c>; child: ExpressionList.</summary>
		Return,
		/// <summary><c>break</c>.</summary>
		Break,
		/// <summary>A comment; Value: its text without the dashes, Text: "--" or the long bracket opening.</summary>
		Comment,
		/// <summary><c>nil</c>.</summary>
		Nil,
		/// <summary><c>true</c>.</summary>
		True,
		/// <summary><c>false</c>.</summary>
		False,
		/// <summary>Number literal; Value: double.</summary>
		Number,
		/// <summary>String literal; Value: the decoded string.</summary>
		String,
		/// <summary><c>...</c>.</summary>
		Vararg,
		/// <summary><c>function body</c> as expression; child: FunctionBody.</summary>
		FunctionExpression,
		/// <summary>Parameters and body; children: ParameterList, Block.</summary>
		FunctionBody,
		/// <summary>Parameters; children: Name* and Vararg?.</summary>
		ParameterList,
		/// <summary>Table constructor; children: fields.</summary>
		Table,
		/// <summary><c>name = exp</c>; children: Name, value.</summary>
		NamedField,
		/// <summary><c>[key] = exp</c>; children: key, value.</summary>
		IndexedField,
		/// <summary>Positional field; child: value.</summary>
		PositionalField,
		/// <summary>Binary operation; Text: the operator, children: left, right.</summary>
		Binary,
		/// <summary>Unary operation; Text: the operator, child: operand.</summary>
		Unary,
		/// <summary>Identifier; Text: the name.</summary>
		Name,
		/// <summary><c>exp.name</c>; children: prefix, Name.</summary>
		Member,
		/// <summary><c>exp[key]</c>; children: prefix, key.</summary>
		Index,
		/// <summary><c>f(args)</c>; children: callee, arguments.</summary>
		Call,
		/// <summary><c>o:m(args)</c>; children: object, Name, arguments.</summary>
		MethodCall,
		/// <summary><c>(exp)</c>; child: the expression.</summary>
		Parenthesized,
		/// <summary>Names of <c>local</c> or generic <c>for</c>.</summary>
		NameList,
		/// <summary>Expressions.</summary>
		ExpressionList,
		/// <summary>Targets of an assignment.</summary>
		VariableList,
	}

	/// <summary>
	/// Node of the parse tree made by <see cref="LuaParser"/>, with its source position.
	/// </summary>
	public partial class LuaNode
	{
		/// <summary>
		/// Gets the kind of the node.
		/// </summary>
		public LuaNodeType Type { get; private set; }

		/// <summary>
		/// Gets the name, operator or keyword text of the node.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets the literal value (double, string, comment text).
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Gets the 1-based line where the node starts.
		/// </summary>
		public int Line { get; set; }

		/// <summary>
		/// Gets the 0-based character position in the line where the node starts.
		/// </summary>
		public int CharPositionInLine { get; set; }

		/// <summary>
		/// Gets the child nodes.
		/// </summary>
		public List<LuaNode> Children { get; private set; }

		/// <summary>
		/// Creates a node of the given kind at the given position.
		/// </summary>
		public LuaNode(LuaNodeType type, int line, int charPositionInLine)
		{
			Type = type;
			Line = line;
			CharPositionInLine = charPositionInLine;
			Children = new List<LuaNode>();
		}

		/// <summary>
		/// Returns the kind and position of the node.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} {1} ({2}:{3})", Type, Text ?? Value, Line, CharPositionInLine);
		}
	}
}
