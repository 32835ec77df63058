using System.Collections;
using System.Collections.Generic;

namespace LorroRex.LuaParser.Dom
{
	/// <summary>
	/// A loop <c>while Condition do ... end</c>.
	/// </summary>
	public partial class LuaWhileStatement : LuaStatement, ILuaStatementsContainer, ILuaExpressionsContainer
	{
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();

		/// <summary>
		/// The loop condition.
		/// </summary>
		public LuaExpression Condition { get; set; }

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
			return LuaSlot.Of(Condition, v => Condition = v);
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write("while ");
			writer.WriteExpression(Condition);
			writer.Write(" do");
			writer.WriteBlock(m_statements);
			writer.Write("end");
		}
	}

	/// <summary>
	/// A loop <c>repeat ... until Condition</c>.
	/// </summary>
	public partial class LuaRepeatStatement : LuaStatement, ILuaStatementsContainer, ILuaExpressionsContainer
	{
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();

		/// <summary>
		/// The end condition (its scope includes the locals of the body).
		/// </summary>
		public LuaExpression Condition { get; set; }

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
			return LuaSlot.Of(Condition, v => Condition = v);
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write("repeat");
			writer.WriteBlock(m_statements);
			writer.Write("until ");
			writer.WriteExpression(Condition);
		}
	}

	/// <summary>
	/// A numeric loop <c>for Name = Start, Limit[, Step] do ... end</c>.
	/// </summary>
	public partial class LuaNumericForStatement : LuaStatement, ILuaStatementsContainer, ILuaExpressionsContainer
	{
		private readonly LuaCollection<LuaExpression> m_expressions = new LuaCollection<LuaExpression>();
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();

		/// <summary>
		/// The loop variable.
		/// </summary>
		public LuaName Name { get; set; }

		/// <summary>
		/// Start, limit and the optional step.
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
			writer.Write("for " + Name.Name + " = ");
			writer.WriteExpressions(m_expressions);
			writer.Write(" do");
			writer.WriteBlock(m_statements);
			writer.Write("end");
		}
	}

	/// <summary>
	/// A block <c>do ... end</c>.
	/// </summary>
	public partial class LuaDoStatement : LuaStatement, ILuaStatementsContainer
	{
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();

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
			writer.Write("do");
			writer.WriteBlock(m_statements);
			writer.Write("end");
		}
	}

	/// <summary>
	/// A <c>break</c> statement.
	/// </summary>
	public partial class LuaBreakStatement : LuaStatement
	{
		internal override void Write(LuaWriter writer)
		{
			writer.Write("break");
		}
	}

	/// <summary>
	/// A local function <c>local function Name(params) ... end</c>.
	/// </summary>
	public partial class LuaLocalFunctionStatement : LuaStatement, ILuaStatementsContainer
	{
		private readonly LuaCollection<LuaName> m_parameters = new LuaCollection<LuaName>();
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();

		/// <summary>
		/// The function name.
		/// </summary>
		public LuaName Name { get; set; }

		/// <summary>
		/// The parameters (a vararg parameter is the name <c>...</c>).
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
			writer.Write("local function " + Name.Name);
			writer.WriteFunctionBody(m_parameters, m_statements);
		}
	}

	/// <summary>
	/// An expression in parentheses <c>(Expression)</c>; it keeps only the first value of a call.
	/// </summary>
	public partial class LuaParenthesizedExpression : LuaExpression, ILuaExpressionsContainer
	{
		/// <summary>
		/// Creates <c>(expression)</c>.
		/// </summary>
		public LuaParenthesizedExpression(LuaExpression expression)
		{
			Expression = expression;
		}

		/// <summary>
		/// The inner expression.
		/// </summary>
		public LuaExpression Expression { get; set; }

		internal override bool IsPrefix
		{
			get { return true; }
		}

		internal override bool StartsWithParenthesis
		{
			get { return true; }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return LuaSlot.Of(Expression, v => Expression = v);
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write("(");
			writer.WriteExpression(Expression);
			writer.Write(")");
		}
	}
}
