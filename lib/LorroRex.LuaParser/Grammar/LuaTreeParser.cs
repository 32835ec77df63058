/*
 * Converts the LuaNode parse tree into DOM objects by a recursive walk. ParseChunk checks for a
 * Chunk root and passes its children to AddStatements, which sends each node through Statement.
 * Parts holding expressions go through Expression, and function bodies go through FunctionBody,
 * which feeds parameters and nested blocks back into the same methods. Children are read by
 * position, so each node kind must have the child order listed in LuaNodeType; unknown kinds throw
 * LuaSyntaxException with the node's position. The only state is Options, read only when a call
 * statement is met.
 */
using System;
using System.Collections.Generic;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser.Exceptions;

namespace LorroRex.LuaParser.Grammar
{
	/// <summary>
	/// Options of <see cref="LuaTreeParser"/>.
	/// </summary>
	[Flags]
	public enum LuaGrammarParserOptions
	{
		/// <summary>Call statements become <see cref="LuaExpressionStatement"/>s holding the call (without it,
		/// <see cref="LuaSnippetStatement"/>s holding their text).</summary>
		RecognizeExpressionStatements = 1,
	}

	/// <summary>
	/// Turns the <see cref="LuaNode"/> tree of <see cref="LuaParser"/> into the Lua DOM. Every name keeps its node;
	/// every statement keeps the node it starts at. A vararg (<c>...</c>) is the <see cref="LuaName"/> "...".
	/// </summary>
	public class LuaTreeParser
	{
		/// <summary>
		/// Gets or sets the options.
		/// </summary>
		public LuaGrammarParserOptions Options { get; set; }

		/// <summary>
		/// Converts the tree of <see cref="LuaParser.ParseText"/>.
		/// </summary>
		public LuaChunk ParseChunk(LuaNode node)
		{
			// A root of any other kind throws LuaSyntaxException at that node's line and column.
			Require(node, LuaNodeType.Chunk);
			var chunk = new LuaChunk();
			AddStatements(chunk.Statements, node.Children);
			return chunk;
		}

		/// <summary>
		/// Converts the tree of <see cref="LuaParser.ParseExpressionText"/>.
		/// </summary>
		public LuaExpression ParseExpression(LuaNode node)
		{
			// No root kind is checked here; a node kind that Expression does not handle throws
			// from there.
			return Expression(node);
		}

		/// <summary>
		/// Guard for positional children: it fails at the wrong child's own position instead of
		/// building a DOM from it.
		/// </summary>
		private static void Require(LuaNode node, LuaNodeType type)
		{
			if (node.Type != type)
				throw new LuaSyntaxException(node.Line, node.CharPositionInLine, string.Format("{0} expected instead of {1}", type, node.Type));
		}

		#region Statements

		private void AddStatements(IList<LuaStatement> statements, IEnumerable<LuaNode> nodes)
		{
			foreach (LuaNode child in nodes)
			{
				LuaStatement statement = Statement(child);
				// Node is set here, after Statement returns, so every statement added through this
				// method keeps its starting node; else-if branches are not added here and set
				// their Node themselves.
				statement.Node = child;
				statements.Add(statement);
			}
		}

		private LuaStatement Statement(LuaNode node)
		{
			List<LuaNode> c = node.Children;
			switch (node.Type)
			{
				case LuaNodeType.Comment:
					// Only the Text "--" marks a line comment; any other Text, such as a long
					// bracket opening, gives a multiline comment.
					if (node.Text == "--")
						return new LuaLineComment((string)node.Value);
					return new LuaMultilineComment { Text = (string)node.Value };
				case LuaNodeType.CallStatement:
				{
					LuaExpression call = Expression(c[0]);
					// Without the option, only the call's ToString text is kept, not its
					// structure.
					if ((Options & LuaGrammarParserOptions.RecognizeExpressionStatements) != 0)
						return new LuaExpressionStatement(call);
					return new LuaSnippetStatement(call.ToString());
				}
				case LuaNodeType.Assignment:
				case LuaNodeType.Local:
				{
					// Local and Assignment share one layout: child 0 lists the targets and child 1
					// the values. Child 1 is read unconditionally, so a Local without "=" still
					// needs an (empty) ExpressionList child.
					var assignment = new LuaAssignmentStatement { IsLocal = node.Type == LuaNodeType.Local };
					// For Local the targets are Name nodes, which Expression turns into LuaNames.
					foreach (LuaNode variable in c[0].Children)
						assignment.Variables.Add(Expression(variable));
					foreach (LuaNode value in c[1].Children)
						assignment.Expressions.Add(Expression(value));
					return assignment;
				}
				case LuaNodeType.Function:
				{
					var function = new LuaFunctionStatement();
					// For "function a.b:c" the parts are a, b and the MethodName c, giving Path
					// [a, b] and Method c.
					foreach (LuaNode part in c[0].Children)
					{
						if (part.Type == LuaNodeType.MethodName)
							function.Method = new LuaName(part.Text) { Node = part };
						else
							function.Path.Add(Name(part));
					}
					FunctionBody(c[1], function.Parameters, function.Statements);
					return function;
				}
				case LuaNodeType.LocalFunction:
				{
					var function = new LuaLocalFunctionStatement { Name = Name(c[0]) };
					FunctionBody(c[1], function.Parameters, function.Statements);
					return function;
				}
				case LuaNodeType.If:
				{
					var statement = new LuaIfStatement { Condition = Expression(c[0]) };
					AddStatements(statement.Statements, c[1].Children);
					// After the condition and block come the ElseIf nodes and then, if present,
					// one Else. Each ElseIf becomes its own LuaIfStatement in ElseIfs.
					for (int i = 2; i < c.Count; i++)
					{
						if (c[i].Type == LuaNodeType.ElseIf)
						{
							var elseIf = new LuaIfStatement { Condition = Expression(c[i].Children[0]), Node = c[i] };
							AddStatements(elseIf.Statements, c[i].Children[1].Children);
							statement.ElseIfs.Add(elseIf);
						}
						else
						{
							// The Else collection is created only when an Else node is met, so an
							// else with an empty block still yields a collection.
							statement.Else = new LuaCollection<LuaStatement>();
							AddStatements(statement.Else, c[i].Children[0].Children);
						}
					}
					return statement;
				}
				case LuaNodeType.While:
				{
					var statement = new LuaWhileStatement { Condition = Expression(c[0]) };
					AddStatements(statement.Statements, c[1].Children);
					return statement;
				}
				case LuaNodeType.Repeat:
				{
					// Repeat has the reverse order: the block is child 0 and the condition child
					// 1.
					var statement = new LuaRepeatStatement { Condition = Expression(c[1]) };
					AddStatements(statement.Statements, c[0].Children);
					return statement;
				}
				case LuaNodeType.Do:
				{
					var statement = new LuaDoStatement();
					AddStatements(statement.Statements, c[0].Children);
					return statement;
				}
				case LuaNodeType.NumericFor:
				{
					var statement = new LuaNumericForStatement { Name = Name(c[0]) };
					// The list holds start, limit and the optional step, in source order.
					foreach (LuaNode value in c[1].Children)
						statement.Expressions.Add(Expression(value));
					AddStatements(statement.Statements, c[2].Children);
					return statement;
				}
				case LuaNodeType.GenericFor:
				{
					var statement = new LuaGenericForStatement();
					foreach (LuaNode name in c[0].Children)
						statement.Names.Add(Name(name));
					foreach (LuaNode value in c[1].Children)
						statement.Expressions.Add(Expression(value));
					AddStatements(statement.Statements, c[2].Children);
					return statement;
				}
				case LuaNodeType.Return:
				{
					var statement = new LuaReturnStatement();
					foreach (LuaNode value in c[0].Children)
						statement.Expressions.Add(Expression(value));
					return statement;
				}
				case LuaNodeType.Break:
					return new LuaBreakStatement();
			}
			throw new LuaSyntaxException(node.Line, node.CharPositionInLine, "statement expected instead of " + node.Type);
		}

		private void FunctionBody(LuaNode body, IList<LuaName> parameters, IList<LuaStatement> statements)
		{
			// A Vararg parameter becomes the LuaName "..." with its node; any other parameter must
			// be a Name node, or Require throws.
			foreach (LuaNode parameter in body.Children[0].Children)
				parameters.Add(parameter.Type == LuaNodeType.Vararg ? new LuaName("...") { Node = parameter } : Name(parameter));
			AddStatements(statements, body.Children[1].Children);
		}

		#endregion

		#region Expressions

		private static LuaName Name(LuaNode node)
		{
			Require(node, LuaNodeType.Name);
			return new LuaName(node.Text) { Node = node };
		}

		/// <summary>
		/// Maps the operator Text of Binary nodes to DOM operators; an operator not listed makes
		/// the lookup in Expression throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<string, LuaBinaryOperator> s_binary = new Dictionary<string, LuaBinaryOperator>
		{
			{ "+", LuaBinaryOperator.Add }, { "-", LuaBinaryOperator.Subtract }, { "*", LuaBinaryOperator.Multiply },
			{ "/", LuaBinaryOperator.Divide }, { "%", LuaBinaryOperator.Modulo }, { "^", LuaBinaryOperator.Power },
			{ "..", LuaBinaryOperator.Concatenate }, { "and", LuaBinaryOperator.And }, { "or", LuaBinaryOperator.Or },
			{ "==", LuaBinaryOperator.Equal }, { "~=", LuaBinaryOperator.NotEqual }, { "<", LuaBinaryOperator.Less },
			{ "<=", LuaBinaryOperator.LessOrEqual }, { ">", LuaBinaryOperator.Greater }, { ">=", LuaBinaryOperator.GreaterOrEqual },
		};

		private LuaExpression Expression(LuaNode node)
		{
			List<LuaNode> c = node.Children;
			switch (node.Type)
			{
				case LuaNodeType.Nil: return new LuaValueExpression(null);
				case LuaNodeType.True: return new LuaValueExpression(true);
				case LuaNodeType.False: return new LuaValueExpression(false);
				case LuaNodeType.Number: return new LuaValueExpression(node.Value);
				case LuaNodeType.String:
					// A string written with long brackets (Text starting with "[") is marked to be
					// written back in that form.
					return new LuaValueExpression(node.Value) { ForceLongString = node.Text.StartsWith("[", StringComparison.Ordinal) };
				case LuaNodeType.Vararg: return new LuaName("...") { Node = node };
				case LuaNodeType.Name: return Name(node);
				case LuaNodeType.Parenthesized:
					// The writer parenthesizes by precedence; only "(f())" and "(...)", which keep one value, need the node.
					if (c[0].Type == LuaNodeType.Call || c[0].Type == LuaNodeType.MethodCall || c[0].Type == LuaNodeType.Vararg)
						return new LuaParenthesizedExpression(Expression(c[0]));
					return Expression(c[0]);
				case LuaNodeType.Member: return new LuaMemberExpression(Expression(c[0]), Name(c[1]));
				case LuaNodeType.Index: return new LuaIndexExpression(Expression(c[0]), Expression(c[1]));
				case LuaNodeType.Call:
				case LuaNodeType.MethodCall:
				{
					bool method = node.Type == LuaNodeType.MethodCall;
					var call = new LuaFunctionCallExpression(Expression(c[0]), method ? Name(c[1]) : null);
					// Arguments follow the callee and, for a method call, the method Name. For
					// "o:m(a, b)" the children are o, m, a, b, so the loop starts at 2.
					for (int i = method ? 2 : 1; i < c.Count; i++)
						call.Args.Add(Expression(c[i]));
					return call;
				}
				case LuaNodeType.FunctionExpression:
				{
					var function = new LuaFunctionExpression();
					FunctionBody(c[0], function.Parameters, function.Statements);
					return function;
				}
				case LuaNodeType.Table:
				{
					var table = new LuaTableConstructorExpression();
					// Fields are added in source order, which keeps positional fields in their
					// order.
					foreach (LuaNode field in c)
					{
						if (field.Type == LuaNodeType.PositionalField)
							table.Fields.Add(new LuaFieldObject(null, Expression(field.Children[0])));
						else
						{
							// A NamedField key is always a Name node; an IndexedField key may be
							// any expression.
							LuaExpression key = field.Type == LuaNodeType.NamedField ? Name(field.Children[0]) : Expression(field.Children[0]);
							// "[k] = v" with a variable k: a LuaName key would mean "k = v"
							if (field.Type == LuaNodeType.IndexedField && key is LuaName)
								key = new LuaParenthesizedExpression(key);
							table.Fields.Add(new LuaFieldObject(key, Expression(field.Children[1])));
						}
					}
					return table;
				}
				case LuaNodeType.Binary:
					return new LuaBinaryExpression(Expression(c[0]), s_binary[node.Text], Expression(c[1]));
				case LuaNodeType.Unary:
					// a negative number literal is one value, as the exporters write it
					if (node.Text == "-" && c[0].Type == LuaNodeType.Number)
						return new LuaValueExpression(-(double)c[0].Value);
					// Any operator text other than "not" or "#" is taken as negation.
					return new LuaUnaryExpression(node.Text == "not" ? LuaUnaryOperator.Not : node.Text == "#" ? LuaUnaryOperator.Length : LuaUnaryOperator.Negate, Expression(c[0]));
			}
			// Reached for every node kind that has no case above, such as a statement kind met
			// where an expression is expected.
			throw new LuaSyntaxException(node.Line, node.CharPositionInLine, "expression expected instead of " + node.Type);
		}

		#endregion
	}
}
