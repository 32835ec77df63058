/*
 * Turns Lua text into a LuaNode tree. The constructor reads the whole reader and tokenizes it at
 * once. ParseText or ParseExpressionText then walk that token list with one shared cursor,
 * m_index. Statements are read by ParseBlock and ParseStatement, and expressions by the
 * priority-climbing ParseSubExpression on top of ParseSimpleExpression and
 * ParseSuffixedExpression. Each parse method consumes tokens through Next, Accept or Expect, so it
 * leaves the cursor just past what it read. Errors are thrown as LuaSyntaxException at the current
 * token.
 */
using System.Collections.Generic;
using System.IO;
using LorroRex.LuaParser.Exceptions;

namespace LorroRex.LuaParser.Grammar
{
	/// <summary>
	/// Recursive-descent parser of Lua 5.1 text into a <see cref="LuaNode"/> tree. Comments met before a
	/// statement or before the end of a block are kept as Comment statements.
	/// </summary>
	public class LuaParser
	{
		// Left and right priorities of the binary operators (as in the Lua 5.1 parser).
		private static readonly Dictionary<string, int[]> s_binary = new Dictionary<string, int[]>
		{
			{ "or", new[] { 1, 1 } }, { "and", new[] { 2, 2 } },
			{ "<", new[] { 3, 3 } }, { ">", new[] { 3, 3 } }, { "<=", new[] { 3, 3 } }, { ">=", new[] { 3, 3 } },
			{ "~=", new[] { 3, 3 } }, { "==", new[] { 3, 3 } },
			{ "..", new[] { 5, 4 } }, { "+", new[] { 6, 6 } }, { "-", new[] { 6, 6 } },
			{ "*", new[] { 7, 7 } }, { "/", new[] { 7, 7 } }, { "%", new[] { 7, 7 } }, { "^", new[] { 10, 9 } },
		};
		/// <summary>
		/// Operand of a unary operator is parsed with this limit: in "-x^2" the '^' (left 10 &gt;
		/// 8) binds first, giving -(x^2), while in "-x*y" the '*' (7, not &gt; 8) stops, giving
		/// (-x)*y.
		/// </summary>
		private const int UnaryPriority = 8;

		/// <summary>
		/// Filled once by the constructor and only read afterwards; m_index is the cursor into it,
		/// shared by every parse method.
		/// </summary>
		private readonly List<LuaToken> m_tokens;
		private int m_index;

		private LuaParser(TextReader reader)
		{
			m_tokens = new LuaLexer(reader.ReadToEnd()).Tokenize();
		}

		/// <summary>
		/// Parses a whole chunk; throws <see cref="LuaSyntaxException"/> on a syntax error.
		/// </summary>
		public static LuaNode ParseText(TextReader reader)
		{
			var parser = new LuaParser(reader);
			var chunk = new LuaNode(LuaNodeType.Chunk, 1, 0);
			// The top-level Block node is dropped and its statements become the chunk's children;
			// passing chunk as owner makes a misplaced return report '<eof>' expected.
			chunk.Children.AddRange(parser.ParseBlock(chunk).Children);
			// Rejects any text left after the last statement the block loop could read, such as a
			// stray 'end'.
			parser.Expect("<eof>", null);
			return chunk;
		}

		/// <summary>
		/// Parses text that holds one expression; throws <see cref="LuaSyntaxException"/> on a syntax error.
		/// </summary>
		public static LuaNode ParseExpressionText(TextReader reader)
		{
			var parser = new LuaParser(reader);
			LuaNode expression = parser.ParseExpression();
			// Same end check as ParseText, so "a + b c" fails instead of returning a + b.
			parser.Expect("<eof>", null);
			return expression;
		}

		#region Tokens

		private LuaToken Cur { get { return m_tokens[m_index]; } }

		/// <summary>
		/// Does not move past an Eof token, so reading at the end keeps returning Eof and Cur stays
		/// inside the list.
		/// </summary>
		private LuaToken Next()
		{
			LuaToken token = m_tokens[m_index];
			if (token.Kind != LuaTokenKind.Eof)
				m_index++;
			return token;
		}

		private bool Check(string symbol)
		{
			// "<eof>" is a pseudo-symbol that matches the Eof token kind, letting Expect report
			// end of text like any symbol.
			return Cur.Is(symbol) || (symbol == "<eof>" && Cur.Kind == LuaTokenKind.Eof);
		}

		private bool Accept(string symbol)
		{
			if (!Check(symbol))
				return false;
			Next();
			return true;
		}

		/// <summary>
		/// Only builds the exception at the current token, giving "message near 'text'"; callers
		/// throw it.
		/// </summary>
		private LuaSyntaxException Error(string message)
		{
			return new LuaSyntaxException(Cur.Line, Cur.Column, string.Format("{0} near '{1}'", message, Cur.Text));
		}

		/// <summary>Consumes the symbol or fails; <paramref name="opener"/> names the token that it closes.</summary>
		private LuaToken Expect(string symbol, LuaToken opener)
		{
			if (!Check(symbol))
			{
				if (opener == null || opener.Line == Cur.Line)
					throw Error(string.Format("'{0}' expected", symbol));
				throw Error(string.Format("'{0}' expected (to close '{1}' at line {2})", symbol, opener.Text, opener.Line));
			}
			return Next();
		}

		private LuaNode Node(LuaNodeType type, LuaToken at)
		{
			return new LuaNode(type, at.Line, at.Column);
		}

		private LuaNode ExpectName()
		{
			if (Cur.Kind != LuaTokenKind.Name)
				throw Error("<name> expected");
			LuaToken token = Next();
			return new LuaNode(LuaNodeType.Name, token.Line, token.Column) { Text = token.Text };
		}

		#endregion

		#region Statements

		private bool BlockFollows()
		{
			return Cur.Kind == LuaTokenKind.Eof || Check("end") || Check("else") || Check("elseif") || Check("until");
		}

		/// <summary>Moves the comments in front of the current token into the block.</summary>
		private void TakeComments(LuaNode block)
		{
			// Clearing Comments after moving them keeps a comment from being added twice when both
			// a nested block and its owner look at the same token.
			if (Cur.Comments == null)
				return;
			block.Children.AddRange(Cur.Comments);
			Cur.Comments = null;
		}

		private LuaNode ParseBlock(LuaNode owner)
		{
			var block = new LuaNode(LuaNodeType.Block, Cur.Line, Cur.Column);
			while (true)
			{
				// Comments are taken before the end-of-block test, so comments just before 'end'
				// still land in this block.
				TakeComments(block);
				if (BlockFollows())
					break;
				if (Accept(";"))
					continue;
				// Decided before ParseStatement, which consumes the keyword; return and break must
				// end the block.
				bool last = Check("return") || Check("break");
				block.Children.Add(ParseStatement());
				if (last)
				{
					Accept(";");
					TakeComments(block);
					if (!BlockFollows())
						throw Error("'" + (owner.Type == LuaNodeType.Chunk ? "<eof>" : owner.Type == LuaNodeType.Repeat ? "until" : "end") + "' expected");
					break;
				}
			}
			return block;
		}

		private LuaNode ParseStatement()
		{
			LuaToken start = Cur;
			if (Cur.Kind == LuaTokenKind.Symbol)
			{
				switch (Cur.Text)
				{
					case "if": return ParseIf();
					case "while":
					{
						Next();
						var node = Node(LuaNodeType.While, start);
						node.Children.Add(ParseExpression());
						Expect("do", null);
						node.Children.Add(ParseBlock(node));
						// Passing the 'while' token makes a missing 'end' on a later line name
						// 'while' and its line.
						Expect("end", start);
						return node;
					}
					case "do":
					{
						Next();
						var node = Node(LuaNodeType.Do, start);
						node.Children.Add(ParseBlock(node));
						Expect("end", start);
						return node;
					}
					case "for": return ParseFor();
					case "repeat":
					{
						Next();
						var node = Node(LuaNodeType.Repeat, start);
						node.Children.Add(ParseBlock(node));
						// The condition is parsed after 'until', so it is the repeat node's second
						// child.
						Expect("until", start);
						node.Children.Add(ParseExpression());
						return node;
					}
					case "function":
					{
						Next();
						var node = Node(LuaNodeType.Function, start);
						// The FunctionName node is placed at the first name token, not at
						// 'function'.
						var name = Node(LuaNodeType.FunctionName, Cur);
						name.Children.Add(ExpectName());
						while (Accept("."))
							name.Children.Add(ExpectName());
						if (Check(":"))
						{
							Next();
							LuaNode method = ExpectName();
							name.Children.Add(new LuaNode(LuaNodeType.MethodName, method.Line, method.CharPositionInLine) { Text = method.Text });
						}
						node.Children.Add(name);
						// The 'function' token is passed so that a missing 'end' points back to
						// it.
						node.Children.Add(ParseFunctionBody(start));
						return node;
					}
					case "local":
						Next();
						if (Check("function"))
						{
							LuaToken function = Next();
							var node = Node(LuaNodeType.LocalFunction, start);
							node.Children.Add(ExpectName());
							// The 'function' token, not 'local', is the opener named when 'end' is
							// missing.
							node.Children.Add(ParseFunctionBody(function));
							return node;
						}
						else
						{
							var node = Node(LuaNodeType.Local, start);
							var names = Node(LuaNodeType.NameList, Cur);
							do
								names.Children.Add(ExpectName());
							while (Accept(","));
							node.Children.Add(names);
							// Without '=' an empty ExpressionList is still added, so a Local node
							// always has two children.
							node.Children.Add(Accept("=") ? ParseExpressionList() : Node(LuaNodeType.ExpressionList, Cur));
							return node;
						}
					case "return":
					{
						Next();
						var node = Node(LuaNodeType.Return, start);
						// A bare return, followed by a block end or ';', gets an empty
						// ExpressionList.
						node.Children.Add(BlockFollows() || Check(";") ? Node(LuaNodeType.ExpressionList, Cur) : ParseExpressionList());
						return node;
					}
					case "break":
						Next();
						return Node(LuaNodeType.Break, start);
				}
			}
			return ParseExpressionStatement();
		}

		private LuaNode ParseIf()
		{
			LuaToken start = Next();
			var node = Node(LuaNodeType.If, start);
			node.Children.Add(ParseExpression());
			Expect("then", null);
			node.Children.Add(ParseBlock(node));
			while (Check("elseif"))
			{
				var elseIf = Node(LuaNodeType.ElseIf, Next());
				elseIf.Children.Add(ParseExpression());
				Expect("then", null);
				elseIf.Children.Add(ParseBlock(elseIf));
				node.Children.Add(elseIf);
			}
			if (Check("else"))
			{
				var els = Node(LuaNodeType.Else, Next());
				els.Children.Add(ParseBlock(els));
				node.Children.Add(els);
			}
			Expect("end", start);
			return node;
		}

		private LuaNode ParseFor()
		{
			LuaToken start = Next();
			// The first name is read before the next token decides the form: '=' gives NumericFor,
			// ',' or 'in' gives GenericFor.
			LuaNode first = ExpectName();
			LuaNode node;
			if (Accept("="))
			{
				node = Node(LuaNodeType.NumericFor, start);
				node.Children.Add(first);
				// Holds start and limit, plus a step only when a second ',' follows, so it has two
				// or three expressions.
				var range = Node(LuaNodeType.ExpressionList, Cur);
				range.Children.Add(ParseExpression());
				Expect(",", null);
				range.Children.Add(ParseExpression());
				if (Accept(","))
					range.Children.Add(ParseExpression());
				node.Children.Add(range);
			}
			else if (Check(",") || Check("in"))
			{
				node = Node(LuaNodeType.GenericFor, start);
				var names = new LuaNode(LuaNodeType.NameList, first.Line, first.CharPositionInLine);
				names.Children.Add(first);
				while (Accept(","))
					names.Children.Add(ExpectName());
				Expect("in", null);
				node.Children.Add(names);
				node.Children.Add(ParseExpressionList());
			}
			else
				throw Error("'=' or 'in' expected");
			Expect("do", null);
			node.Children.Add(ParseBlock(node));
			Expect("end", start);
			return node;
		}

		private LuaNode ParseExpressionStatement()
		{
			LuaToken start = Cur;
			// A statement that does not start with a keyword is read as a suffixed expression
			// first; the following token then decides whether it is an assignment or a call.
			LuaNode first = ParseSuffixedExpression();
			if (Check("=") || Check(","))
			{
				var node = Node(LuaNodeType.Assignment, start);
				var variables = Node(LuaNodeType.VariableList, start);
				variables.Children.Add(first);
				while (Accept(","))
					variables.Children.Add(ParseSuffixedExpression());
				// Only Name, Member and Index can be targets, so "f() = 1" or "(a) = 1" fail at
				// the target's own position.
				foreach (LuaNode variable in variables.Children)
					if (variable.Type != LuaNodeType.Name && variable.Type != LuaNodeType.Member && variable.Type != LuaNodeType.Index)
						throw new LuaSyntaxException(variable.Line, variable.CharPositionInLine, "syntax error: cannot assign to this expression");
				Expect("=", null);
				node.Children.Add(variables);
				node.Children.Add(ParseExpressionList());
				return node;
			}
			// Any other bare expression, such as "a.b" alone, is not a statement.
			if (first.Type != LuaNodeType.Call && first.Type != LuaNodeType.MethodCall)
				throw Error("syntax error");
			var statement = Node(LuaNodeType.CallStatement, start);
			statement.Children.Add(first);
			return statement;
		}

		#endregion

		#region Expressions

		private LuaNode ParseExpressionList()
		{
			var list = Node(LuaNodeType.ExpressionList, Cur);
			do
				list.Children.Add(ParseExpression());
			while (Accept(","));
			return list;
		}

		private LuaNode ParseExpression()
		{
			return ParseSubExpression(0);
		}

		private LuaNode ParseSubExpression(int limit)
		{
			LuaNode left;
			LuaToken start = Cur;
			if (Check("not") || Check("-") || Check("#"))
			{
				Next();
				left = Node(LuaNodeType.Unary, start);
				left.Text = start.Text;
				left.Children.Add(ParseSubExpression(UnaryPriority));
			}
			else
				left = ParseSimpleExpression();
			int[] priority;
			// Loops while the next operator binds tighter than limit. For "1 + 2 * 3", '+' (6 > 0)
			// parses its right side with limit 6, where '*' (7 > 6) takes 2 * 3. For right
			// priorities below the left ones ('..' and '^'), "2^3^2" groups as 2^(3^2).
			while (Cur.Kind == LuaTokenKind.Symbol && s_binary.TryGetValue(Cur.Text, out priority) && priority[0] > limit)
			{
				LuaToken op = Next();
				// Binary nodes take the position of their left operand.
				var binary = new LuaNode(LuaNodeType.Binary, left.Line, left.CharPositionInLine) { Text = op.Text };
				binary.Children.Add(left);
				binary.Children.Add(ParseSubExpression(priority[1]));
				left = binary;
			}
			return left;
		}

		private LuaNode ParseSimpleExpression()
		{
			LuaToken token = Cur;
			switch (token.Kind)
			{
				case LuaTokenKind.Number:
					Next();
					// Both the parsed value and the source text are kept.
					return new LuaNode(LuaNodeType.Number, token.Line, token.Column) { Value = token.Value, Text = token.Text };
				case LuaTokenKind.String:
					Next();
					return new LuaNode(LuaNodeType.String, token.Line, token.Column) { Value = token.Value, Text = token.Text };
				case LuaTokenKind.Symbol:
					switch (token.Text)
					{
						case "nil": Next(); return Node(LuaNodeType.Nil, token);
						case "true": Next(); return Node(LuaNodeType.True, token);
						case "false": Next(); return Node(LuaNodeType.False, token);
						case "...": Next(); return Node(LuaNodeType.Vararg, token);
						case "{": return ParseTable();
						case "function":
						{
							Next();
							var node = Node(LuaNodeType.FunctionExpression, token);
							node.Children.Add(ParseFunctionBody(token));
							return node;
						}
					}
					break;
			}
			// Names and parentheses fall through to here; any other token fails in
			// ParsePrimaryExpression with "unexpected symbol".
			return ParseSuffixedExpression();
		}

		private LuaNode ParsePrimaryExpression()
		{
			if (Cur.Kind == LuaTokenKind.Name)
				return ExpectName();
			if (Check("("))
			{
				LuaToken open = Next();
				var node = Node(LuaNodeType.Parenthesized, open);
				node.Children.Add(ParseExpression());
				Expect(")", open);
				return node;
			}
			throw Error("unexpected symbol");
		}

		private LuaNode ParseSuffixedExpression()
		{
			LuaNode expression = ParsePrimaryExpression();
			while (true)
			{
				LuaToken token = Cur;
				LuaNode node;
				if (Accept("."))
				{
					// Each suffix wraps the expression so far, so "a.b[c]" becomes Index(Member(a,
					// b), c), every node placed at the start of a.
					node = new LuaNode(LuaNodeType.Member, expression.Line, expression.CharPositionInLine);
					node.Children.Add(expression);
					node.Children.Add(ExpectName());
				}
				else if (Accept("["))
				{
					node = new LuaNode(LuaNodeType.Index, expression.Line, expression.CharPositionInLine);
					node.Children.Add(expression);
					node.Children.Add(ParseExpression());
					Expect("]", token);
				}
				else if (Accept(":"))
				{
					node = new LuaNode(LuaNodeType.MethodCall, expression.Line, expression.CharPositionInLine);
					node.Children.Add(expression);
					node.Children.Add(ExpectName());
					ParseArguments(node);
				}
				else if (Check("(") || Check("{") || token.Kind == LuaTokenKind.String)
				{
					node = new LuaNode(LuaNodeType.Call, expression.Line, expression.CharPositionInLine);
					node.Children.Add(expression);
					ParseArguments(node);
				}
				else
					return expression;
				expression = node;
			}
		}

		private void ParseArguments(LuaNode call)
		{
			LuaToken token = Cur;
			if (token.Kind == LuaTokenKind.String)
				call.Children.Add(ParseSimpleExpression());
			else if (Check("{"))
				call.Children.Add(ParseTable());
			else if (Check("("))
			{
				// A '(' on a new line after an expression is rejected, because it could also start
				// a new statement.
				if (token.Line != m_tokens[m_index - 1].Line)
					throw Error("ambiguous syntax (function call x new statement)");
				Next();
				if (!Check(")"))
					call.Children.AddRange(ParseExpressionList().Children);
				Expect(")", token);
			}
			else
				throw Error("function arguments expected");
		}

		private LuaNode ParseTable()
		{
			LuaToken open = Expect("{", null);
			var table = Node(LuaNodeType.Table, open);
			while (!Check("}"))
			{
				LuaToken start = Cur;
				LuaNode field;
				if (Check("["))
				{
					Next();
					field = Node(LuaNodeType.IndexedField, start);
					field.Children.Add(ParseExpression());
					Expect("]", start);
					Expect("=", null);
				}
				else if (Cur.Kind == LuaTokenKind.Name && m_tokens[m_index + 1].Is("="))
				{
					field = Node(LuaNodeType.NamedField, start);
					field.Children.Add(ExpectName());
					// Skips the '=' confirmed by the lookahead.
					Next();
				}
				else
					field = Node(LuaNodeType.PositionalField, start);
				field.Children.Add(ParseExpression());
				table.Children.Add(field);
				// The loop ends when no separator follows. A trailing separator, as in "{1, 2,}",
				// is allowed because the next turn sees '}' and stops.
				if (!Accept(",") && !Accept(";"))
					break;
			}
			Expect("}", open);
			return table;
		}

		private LuaNode ParseFunctionBody(LuaToken function)
		{
			// The body node is placed at the '(' of the parameter list.
			var body = Node(LuaNodeType.FunctionBody, Cur);
			var parameters = Node(LuaNodeType.ParameterList, Expect("(", null));
			if (!Check(")"))
			{
				do
				{
					if (Check("..."))
					{
						parameters.Children.Add(Node(LuaNodeType.Vararg, Next()));
						// '...' must be the last parameter; anything after it fails at the
						// following Expect(")").
						break;
					}
					parameters.Children.Add(ExpectName());
				}
				while (Accept(","));
			}
			Expect(")", null);
			body.Children.Add(parameters);
			body.Children.Add(ParseBlock(body));
			Expect("end", function);
			return body;
		}

		#endregion
	}
}
