using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LorroRex.LuaParser.Dom
{
	/// <summary>
	/// Base of all Lua statements.
	/// </summary>
	public abstract partial class LuaStatement
	{
		internal abstract void Write(LuaWriter writer);

		/// <summary>
		/// Returns the Lua source text of the statement.
		/// </summary>
		public override string ToString()
		{
			return LuaWriter.Render(Write);
		}
	}

	/// <summary>
	/// A whole Lua file.
	/// </summary>
	public partial class LuaChunk : ILuaStatementsContainer
	{
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();

		/// <summary>
		/// The statements in order.
		/// </summary>
		public LuaCollection<LuaStatement> Statements
		{
			get { return m_statements; }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedStatements()
		{
			yield return m_statements;
		}

		/// <summary>
		/// Writes the chunk, each statement on its own line(s).
		/// </summary>
		public void Write(LuaWriter writer)
		{
			writer.WriteStatements(m_statements);
		}

		/// <summary>
		/// Returns the Lua source text of the chunk.
		/// </summary>
		public override string ToString()
		{
			return LuaWriter.Render(Write);
		}
	}

	/// <summary>
	/// An expression (a function call) used as a statement.
	/// </summary>
	public partial class LuaExpressionStatement : LuaStatement, ILuaExpressionsContainer
	{
		/// <summary>
		/// Creates an empty statement.
		/// </summary>
		public LuaExpressionStatement()
		{
		}

		/// <summary>
		/// Creates a statement of the expression.
		/// </summary>
		public LuaExpressionStatement(LuaExpression expression)
		{
			Expression = expression;
		}

		/// <summary>
		/// The expression.
		/// </summary>
		public LuaExpression Expression { get; set; }

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return LuaSlot.Of(Expression, v => Expression = v);
		}

		internal override void Write(LuaWriter writer)
		{
			writer.WriteExpression(Expression);
		}
	}

	/// <summary>
	/// An assignment <c>v1, v2 = e1, e2</c> or a local declaration <c>local n1, n2 = e1, e2</c>.
	/// </summary>
	public partial class LuaAssignmentStatement : LuaStatement, ILuaExpressionsContainer
	{
		private readonly LuaCollection<LuaExpression> m_variables = new LuaCollection<LuaExpression>();
		private readonly LuaCollection<LuaExpression> m_expressions = new LuaCollection<LuaExpression>();

		/// <summary>
		/// Creates an empty assignment.
		/// </summary>
		public LuaAssignmentStatement()
		{
		}

		/// <summary>
		/// Creates <c>variable = expression</c>.
		/// </summary>
		public LuaAssignmentStatement(LuaExpression variable, LuaExpression expression)
			: this(false, variable, expression)
		{
		}

		/// <summary>
		/// Creates <c>variable = expression</c>, or <c>local variable = expression</c>.
		/// </summary>
		public LuaAssignmentStatement(bool local, LuaExpression variable, LuaExpression expression)
		{
			IsLocal = local;
			m_variables.Add(variable);
			m_expressions.Add(expression);
		}

		/// <summary>
		/// Whether the statement declares locals.
		/// </summary>
		public bool IsLocal { get; set; }

		/// <summary>
		/// The assigned variables (names for a local declaration).
		/// </summary>
		public LuaCollection<LuaExpression> Variables
		{
			get { return m_variables; }
		}

		/// <summary>
		/// The assigned values (may be empty for a local declaration).
		/// </summary>
		public LuaCollection<LuaExpression> Expressions
		{
			get { return m_expressions; }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return new IList[] { m_variables, m_expressions };
		}

		internal override void Write(LuaWriter writer)
		{
			if(IsLocal)
				writer.Write("local ");
			writer.WriteExpressions(m_variables);
			if(m_expressions.Count > 0)
			{
				writer.Write(" = ");
				writer.WriteExpressions(m_expressions);
			}
		}
	}

	/// <summary>
	/// A function declaration <c>function a.b:m(params) ... end</c>.
	/// </summary>
	public partial class LuaFunctionStatement : LuaStatement, ILuaStatementsContainer
	{
		private readonly LuaCollection<LuaName> m_path = new LuaCollection<LuaName>();
		private readonly LuaCollection<LuaName> m_parameters = new LuaCollection<LuaName>();
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();

		/// <summary>
		/// The name of the function, or the path of the owner of a method, joined by dots.
		/// </summary>
		public LuaCollection<LuaName> Path
		{
			get { return m_path; }
		}

		/// <summary>
		/// The method name (<c>:m</c>); null for a plain function.
		/// </summary>
		public LuaName Method { get; set; }

		/// <summary>
		/// The parameter names (without the implicit <c>self</c> of a method).
		/// </summary>
		public LuaCollection<LuaName> Parameters
		{
			get { return m_parameters; }
		}

		/// <summary>
		/// The body.
		/// </summary>
		public LuaCollection<LuaStatement> Statements
		{
			get { return m_statements; }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedStatements()
		{
			yield return m_statements;
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write("function ");
			writer.Write(string.Join(".", m_path.Select(name => name.Name)));
			if(Method != null)
				writer.Write(":" + Method.Name);
			writer.WriteFunctionBody(m_parameters, m_statements);
		}
	}

	/// <summary>
	/// An <c>if</c> statement; an else-if branch is an <see cref="LuaIfStatement"/> in <see cref="ElseIfs"/>.
	/// </summary>
	public partial class LuaIfStatement : LuaStatement, ILuaStatementsContainer, ILuaExpressionsContainer
	{
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();
		private readonly LuaCollection<LuaIfStatement> m_elseIfs = new LuaCollection<LuaIfStatement>();

		/// <summary>
		/// The condition; null means always true (an else-if branch without condition is written as <c>else</c>).
		/// </summary>
		public LuaExpression Condition { get; set; }

		/// <summary>
		/// The statements run when the condition holds.
		/// </summary>
		public LuaCollection<LuaStatement> Statements
		{
			get { return m_statements; }
		}

		/// <summary>
		/// The <c>elseif</c> branches in order.
		/// </summary>
		public LuaCollection<LuaIfStatement> ElseIfs
		{
			get { return m_elseIfs; }
		}

		/// <summary>
		/// The <c>else</c> statements; null when there is no else.
		/// </summary>
		public LuaCollection<LuaStatement> Else { get; set; }

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedStatements()
		{
			yield return m_statements;
			// the branches are containers themselves
			yield return m_elseIfs;
			if(Else != null)
				yield return Else;
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return LuaSlot.Of(Condition, v => Condition = v);
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write("if ");
			writer.WriteExpression(Condition ?? new LuaValueExpression(true));
			writer.Write(" then");
			writer.WriteBlock(m_statements);
			foreach(LuaIfStatement elseIf in m_elseIfs)
			{
				if(elseIf.Condition == null)
				{
					// an unconditional branch ends the statement: what follows it is never reached
					writer.Write("else");
					writer.WriteBlock(elseIf.Statements);
					writer.Write("end");
					return;
				}
				writer.Write("elseif ");
				writer.WriteExpression(elseIf.Condition);
				writer.Write(" then");
				writer.WriteBlock(elseIf.Statements);
			}
			if(Else != null)
			{
				writer.Write("else");
				writer.WriteBlock(Else);
			}
			writer.Write("end");
		}
	}

	/// <summary>
	/// Builds an if / elseif / else chain branch by branch.
	/// </summary>
	public class LuaIfBuilder
	{
		private readonly LuaIfStatement m_first;
		private bool m_started;

		/// <summary>
		/// Creates a builder that fills the statement.
		/// </summary>
		public LuaIfBuilder(LuaIfStatement first)
		{
			m_first = first;
		}

		/// <summary>
		/// Adds a branch with the condition: the first call fills the first statement, later calls add else-if branches.
		/// Returns the branch, whose statements the caller fills.
		/// </summary>
		public LuaIfStatement Add(LuaExpression condition)
		{
			if(!m_started)
			{
				m_started = true;
				m_first.Condition = condition;
				return m_first;
			}
			LuaIfStatement branch = new LuaIfStatement() { Condition = condition };
			m_first.ElseIfs.Add(branch);
			return branch;
		}

		/// <summary>
		/// Turns the last branch into the <c>else</c> branch (with a single branch, drops its condition).
		/// </summary>
		public void MakeLastElse()
		{
			int count = m_first.ElseIfs.Count;
			if(count > 0)
			{
				m_first.Else = m_first.ElseIfs[count - 1].Statements;
				m_first.ElseIfs.RemoveAt(count - 1);
			}
			else if(m_started)
			{
				m_first.Condition = new LuaValueExpression(true);
			}
		}
	}

	/// <summary>
	/// A generic for loop <c>for k, v in explist do ... end</c>.
	/// </summary>
	public partial class LuaGenericForStatement : LuaStatement, ILuaStatementsContainer, ILuaExpressionsContainer
	{
		private readonly LuaCollection<LuaName> m_names = new LuaCollection<LuaName>();
		private readonly LuaCollection<LuaExpression> m_expressions = new LuaCollection<LuaExpression>();
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();

		/// <summary>
		/// The loop variables.
		/// </summary>
		public LuaCollection<LuaName> Names
		{
			get { return m_names; }
		}

		/// <summary>
		/// The iterator expressions.
		/// </summary>
		public LuaCollection<LuaExpression> Expressions
		{
			get { return m_expressions; }
		}

		/// <summary>
		/// The body.
		/// </summary>
		public LuaCollection<LuaStatement> Statements
		{
			get { return m_statements; }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedStatements()
		{
			yield return m_statements;
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			yield return m_expressions;
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write("for ");
			writer.Write(string.Join(", ", m_names.Select(name => name.Name)));
			writer.Write(" in ");
			writer.WriteExpressions(m_expressions);
			writer.Write(" do");
			writer.WriteBlock(m_statements);
			writer.Write("end");
		}
	}

	/// <summary>
	/// A <c>return</c> statement.
	/// </summary>
	public partial class LuaReturnStatement : LuaStatement, ILuaExpressionsContainer
	{
		private readonly LuaCollection<LuaExpression> m_expressions = new LuaCollection<LuaExpression>();

		/// <summary>
		/// Creates <c>return values</c>.
		/// </summary>
		public LuaReturnStatement(params LuaExpression[] values)
		{
			m_expressions.AddRange(values);
		}

		/// <summary>
		/// The returned values.
		/// </summary>
		public LuaCollection<LuaExpression> Expressions
		{
			get { return m_expressions; }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			yield return m_expressions;
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write("return");
			if(m_expressions.Count > 0)
			{
				writer.Write(" ");
				writer.WriteExpressions(m_expressions);
			}
		}
	}

	/// <summary>
	/// Raw Lua statement text, written verbatim (the empty snippet writes an empty line).
	/// </summary>
	public partial class LuaSnippetStatement : LuaStatement
	{
		/// <summary>
		/// Creates an empty snippet.
		/// </summary>
		public LuaSnippetStatement()
			: this("")
		{
		}

		/// <summary>
		/// Creates a snippet of the code.
		/// </summary>
		public LuaSnippetStatement(string code)
		{
			Code = code;
		}

		/// <summary>
		/// The Lua text.
		/// </summary>
		public string Code { get; set; }

		internal override void Write(LuaWriter writer)
		{
			writer.Write(Code);
		}
	}

	/// <summary>
	/// Base of comments.
	/// </summary>
	public abstract partial class LuaComment : LuaStatement
	{
		/// <summary>
		/// The comment text, without the comment marks.
		/// </summary>
		public string Text { get; set; }
	}

	/// <summary>
	/// A line comment <c>--text</c>.
	/// </summary>
	public partial class LuaLineComment : LuaComment
	{
		/// <summary>
		/// Creates a comment of the text.
		/// </summary>
		public LuaLineComment(string text)
		{
			Text = text;
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write("--" + Text);
		}
	}

	/// <summary>
	/// A block comment <c>--[[text]]</c>.
	/// </summary>
	public partial class LuaMultilineComment : LuaComment
	{
		internal override void Write(LuaWriter writer)
		{
			string level = LuaWriter.GetLongBracketLevel(Text ?? "");
			writer.Write("--[" + level + "[" + Text + "]" + level + "]");
		}
	}
}
