using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LorroRex.LuaParser.Grammar;

namespace LorroRex.LuaParser.Dom
{
	/// <summary>
	/// Base of all Lua expressions.
	/// </summary>
	public abstract partial class LuaExpression
	{
		/// <summary>
		/// Operator precedence of the written expression (<see cref="LuaWriter.AtomPrecedence"/> for a primary expression).
		/// </summary>
		internal virtual int Precedence
		{
			get { return LuaWriter.AtomPrecedence; }
		}

		/// <summary>
		/// Whether the written expression may stand before <c>.</c>, <c>:</c>, <c>[</c> or <c>(</c> without parentheses.
		/// </summary>
		internal virtual bool IsPrefix
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the written expression begins with <c>(</c> (a statement beginning so may need a <c>;</c> before it).
		/// </summary>
		internal virtual bool StartsWithParenthesis
		{
			get { return false; }
		}

		internal abstract void Write(LuaWriter writer);

		/// <summary>
		/// Returns the Lua source text of the expression.
		/// </summary>
		public override string ToString()
		{
			return LuaWriter.Render(Write);
		}
	}

	/// <summary>
	/// An identifier.
	/// </summary>
	public partial class LuaName : LuaExpression
	{
		/// <summary>
		/// Creates a name.
		/// </summary>
		public LuaName(string name)
		{
			Name = name;
		}

		/// <summary>
		/// The identifier.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The parse-tree node the name was read from (null for names built in code).
		/// </summary>
		public LuaNode Node { get; set; }

		internal override bool IsPrefix
		{
			get { return true; }
		}

		/// <summary>
		/// Converts a string to a name.
		/// </summary>
		public static implicit operator LuaName(string name)
		{
			return name == null ? null : new LuaName(name);
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write(Name);
		}
	}

	/// <summary>
	/// A literal: nil, boolean, number or string.
	/// </summary>
	public partial class LuaValueExpression : LuaExpression
	{
		/// <summary>
		/// Creates a nil literal.
		/// </summary>
		public LuaValueExpression()
		{
		}

		/// <summary>
		/// Creates a literal of the value (null, bool, a number or string).
		/// </summary>
		public LuaValueExpression(object value)
		{
			Value = value;
		}

		/// <summary>
		/// The value: null for nil, bool, a number (double when parsed) or string.
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Write a string value as a long bracket string (<c>[[...]]</c>).
		/// </summary>
		public bool ForceLongString { get; set; }

		internal override int Precedence
		{
			// a negative number binds like a unary minus
			get { return Text.StartsWith("-", StringComparison.Ordinal) ? LuaWriter.UnaryPrecedence : LuaWriter.AtomPrecedence; }
		}

		private string Text
		{
			get
			{
				if(Value == null)
					return "nil";
				if(Value is bool)
					return (bool)Value ? "true" : "false";
				string s = Value as string;
				if(s != null)
					return ForceLongString ? LuaWriter.LongString(s) : LuaWriter.QuoteString(s);
				return LuaWriter.FormatNumber(Convert.ToDouble(Value, CultureInfo.InvariantCulture));
			}
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write(Text);
		}
	}

	/// <summary>
	/// Raw Lua expression text, written verbatim.
	/// </summary>
	public partial class LuaSnippetExpression : LuaExpression
	{
		private static readonly Regex s_path = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*$");

		/// <summary>
		/// Creates a snippet.
		/// </summary>
		public LuaSnippetExpression(string code)
		{
			Code = code;
		}

		/// <summary>
		/// The Lua text.
		/// </summary>
		public string Code { get; set; }

		private bool IsPath
		{
			get { return Code != null && s_path.IsMatch(Code); }
		}

		// text of unknown shape is parenthesized wherever an operator or a suffix follows or precedes it
		internal override int Precedence
		{
			get { return IsPath ? LuaWriter.AtomPrecedence : 0; }
		}

		internal override bool IsPrefix
		{
			get { return IsPath; }
		}

		internal override bool StartsWithParenthesis
		{
			get { return Code != null && Code.TrimStart().StartsWith("(", StringComparison.Ordinal); }
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write(Code);
		}
	}

	/// <summary>
	/// A field access <c>prefix.Name</c>.
	/// </summary>
	public partial class LuaMemberExpression : LuaExpression, ILuaExpressionsContainer
	{
		/// <summary>
		/// Creates an empty member access.
		/// </summary>
		public LuaMemberExpression()
		{
		}

		/// <summary>
		/// Creates <c>expression.name</c>.
		/// </summary>
		public LuaMemberExpression(LuaExpression expression, LuaName name)
		{
			Expression = expression;
			Name = name;
		}

		/// <summary>
		/// The object.
		/// </summary>
		public LuaExpression Expression { get; set; }

		/// <summary>
		/// The field name.
		/// </summary>
		public LuaName Name { get; set; }

		internal override bool IsPrefix
		{
			get { return true; }
		}

		internal override bool StartsWithParenthesis
		{
			get { return LuaWriter.StartsWithParenthesis(Expression); }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return LuaSlot.Of(Expression, v => Expression = v);
		}

		internal override void Write(LuaWriter writer)
		{
			writer.WritePrefix(Expression);
			writer.Write(".");
			writer.Write(Name.Name);
		}
	}

	/// <summary>
	/// An index access <c>prefix[key]</c>.
	/// </summary>
	public partial class LuaIndexExpression : LuaExpression, ILuaExpressionsContainer
	{
		/// <summary>
		/// Creates <c>expression[key]</c>.
		/// </summary>
		public LuaIndexExpression(LuaExpression expression, LuaExpression key)
		{
			Expression = expression;
			Key = key;
		}

		/// <summary>
		/// The object.
		/// </summary>
		public LuaExpression Expression { get; set; }

		/// <summary>
		/// The key.
		/// </summary>
		public LuaExpression Key { get; set; }

		internal override bool IsPrefix
		{
			get { return true; }
		}

		internal override bool StartsWithParenthesis
		{
			get { return LuaWriter.StartsWithParenthesis(Expression); }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return LuaSlot.Of(Expression, v => Expression = v).Concat(LuaSlot.Of(Key, v => Key = v));
		}

		internal override void Write(LuaWriter writer)
		{
			writer.WritePrefix(Expression);
			writer.Write("[");
			writer.WriteExpression(Key);
			writer.Write("]");
		}
	}

	/// <summary>
	/// A function call <c>f(args)</c> or method call <c>obj:Method(args)</c>.
	/// </summary>
	public partial class LuaFunctionCallExpression : LuaExpression, ILuaExpressionsContainer
	{
		private readonly LuaCollection<LuaExpression> m_args = new LuaCollection<LuaExpression>();

		/// <summary>
		/// Creates an empty call.
		/// </summary>
		public LuaFunctionCallExpression()
		{
		}

		/// <summary>
		/// Creates <c>expression()</c>.
		/// </summary>
		public LuaFunctionCallExpression(LuaExpression expression)
		{
			Expression = expression;
		}

		/// <summary>
		/// Creates <c>expression()</c>, or <c>expression:method()</c> when the method is not null.
		/// </summary>
		public LuaFunctionCallExpression(LuaExpression expression, LuaName method)
		{
			Expression = expression;
			Method = method;
		}

		/// <summary>
		/// Creates <c>expression(args)</c>, or <c>expression:method(args)</c> when the method is not null.
		/// </summary>
		public LuaFunctionCallExpression(LuaExpression expression, LuaName method, params LuaExpression[] args)
		{
			Expression = expression;
			Method = method;
			if(args != null)
				m_args.AddRange(args);
		}

		/// <summary>
		/// The called function, or the object of a method call.
		/// </summary>
		public LuaExpression Expression { get; set; }

		/// <summary>
		/// The method name of a <c>:</c> call; null for a plain call.
		/// </summary>
		public LuaName Method { get; set; }

		/// <summary>
		/// The arguments.
		/// </summary>
		public LuaCollection<LuaExpression> Args
		{
			get { return m_args; }
		}

		internal override bool IsPrefix
		{
			get { return true; }
		}

		internal override bool StartsWithParenthesis
		{
			get { return LuaWriter.StartsWithParenthesis(Expression); }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return LuaSlot.Of(Expression, v => Expression = v).Concat(new IList[] { m_args });
		}

		internal override void Write(LuaWriter writer)
		{
			writer.WritePrefix(Expression);
			if(Method != null)
			{
				writer.Write(":");
				writer.Write(Method.Name);
			}
			writer.Write("(");
			writer.WriteExpressions(m_args);
			writer.Write(")");
		}
	}

	/// <summary>
	/// A table constructor <c>{ ... }</c>.
	/// </summary>
	public partial class LuaTableConstructorExpression : LuaExpression, ILuaExpressionsContainer
	{
		private readonly LuaFieldCollection m_fields = new LuaFieldCollection();

		/// <summary>
		/// Creates an empty table.
		/// </summary>
		public LuaTableConstructorExpression()
		{
		}

		/// <summary>
		/// Creates a table of positional values.
		/// </summary>
		public LuaTableConstructorExpression(IEnumerable<LuaExpression> values)
		{
			foreach(LuaExpression value in values)
				m_fields.Add(null, value);
		}

		/// <summary>
		/// Creates a table of the fields.
		/// </summary>
		public LuaTableConstructorExpression(IEnumerable<LuaFieldObject> fields)
		{
			m_fields.AddRange(fields);
		}

		/// <summary>
		/// Creates a table of the fields.
		/// </summary>
		public LuaTableConstructorExpression(params LuaFieldObject[] fields)
		{
			m_fields.AddRange(fields);
		}

		/// <summary>
		/// The fields in order.
		/// </summary>
		public LuaFieldCollection Fields
		{
			get { return m_fields; }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			// the fields are containers themselves
			yield return m_fields;
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write("{");
			for(int i = 0; i < m_fields.Count; i++)
			{
				if(i > 0)
					writer.Write(", ");
				m_fields[i].Write(writer);
			}
			writer.Write("}");
		}
	}

	/// <summary>
	/// One field of a table constructor: <c>Name = v</c>, <c>[key] = v</c> or positional <c>v</c>.
	/// </summary>
	public partial class LuaFieldObject : ILuaExpressionsContainer
	{
		/// <summary>
		/// Creates an empty field.
		/// </summary>
		public LuaFieldObject()
		{
		}

		/// <summary>
		/// Creates a field; a null key makes it positional.
		/// </summary>
		public LuaFieldObject(LuaExpression key, LuaExpression value)
		{
			Key = key;
			Value = value;
		}

		/// <summary>
		/// The key: a <see cref="LuaName"/> for <c>Name = v</c>, another expression for <c>[key] = v</c>, null for a positional field.
		/// </summary>
		public LuaExpression Key { get; set; }

		/// <summary>
		/// The value.
		/// </summary>
		public LuaExpression Value { get; set; }

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return LuaSlot.Of(Key, v => Key = v).Concat(LuaSlot.Of(Value, v => Value = v));
		}

		internal void Write(LuaWriter writer)
		{
			if(Key is LuaName)
			{
				writer.Write(((LuaName)Key).Name);
				writer.Write(" = ");
			}
			else if(Key != null)
			{
				writer.Write("[");
				writer.WriteExpression(Key);
				writer.Write("] = ");
			}
			writer.WriteExpression(Value);
		}
	}

	/// <summary>
	/// An anonymous function <c>function(params) ... end</c>.
	/// </summary>
	public partial class LuaFunctionExpression : LuaExpression, ILuaStatementsContainer
	{
		private readonly LuaCollection<LuaName> m_parameters = new LuaCollection<LuaName>();
		private readonly LuaCollection<LuaStatement> m_statements = new LuaCollection<LuaStatement>();

		/// <summary>
		/// Creates a function with the body.
		/// </summary>
		public LuaFunctionExpression(params LuaStatement[] statements)
		{
			m_statements.AddRange(statements);
		}

		/// <summary>
		/// The parameter names.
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
			writer.Write("function");
			writer.WriteFunctionBody(m_parameters, m_statements);
		}
	}

	/// <summary>
	/// Binary operators of Lua; the aliases share a value.
	/// </summary>
	public enum LuaBinaryOperator
	{
		/// <summary><c>+</c></summary>
		Add = 0,
		/// <summary><c>-</c></summary>
		Subtract = 1,
		/// <summary><c>*</c></summary>
		Multiply = 2,
		/// <summary><c>/</c></summary>
		Divide = 3,
		/// <summary><c>%</c></summary>
		Modulo = 4,
		/// <summary><c>^</c></summary>
		Power = 5,
		/// <summary><c>^</c></summary>
		Exponentiate = 5,
		/// <summary><c>..</c></summary>
		Concatenate = 6,
		/// <summary><c>and</c></summary>
		And = 7,
		/// <summary><c>or</c></summary>
		Or = 8,
		/// <summary><c>or</c></summary>
		BoolOr = 8,
		/// <summary><c>==</c></summary>
		Equal = 9,
		/// <summary><c>==</c></summary>
		Equals = 9,
		/// <summary><c>==</c></summary>
		CompareEquals = 9,
		/// <summary><c>~=</c></summary>
		NotEqual = 10,
		/// <summary><c>~=</c></summary>
		CompareNotEquals = 10,
		/// <summary><c>&lt;</c></summary>
		Less = 11,
		/// <summary><c>&lt;=</c></summary>
		LessOrEqual = 12,
		/// <summary><c>&lt;=</c></summary>
		LessEqual = 12,
		/// <summary><c>&lt;=</c></summary>
		LesserOrEqual = 12,
		/// <summary><c>&gt;</c></summary>
		Greater = 13,
		/// <summary><c>&gt;=</c></summary>
		GreaterOrEqual = 14,
		/// <summary><c>&gt;=</c></summary>
		GreaterEqual = 14,
	}

	/// <summary>
	/// A binary operation <c>left op right</c>.
	/// </summary>
	public partial class LuaBinaryExpression : LuaExpression, ILuaExpressionsContainer
	{
		/// <summary>
		/// Creates an empty operation.
		/// </summary>
		public LuaBinaryExpression()
		{
		}

		/// <summary>
		/// Creates <c>left op right</c>.
		/// </summary>
		public LuaBinaryExpression(LuaExpression left, LuaBinaryOperator op, LuaExpression right)
		{
			Left = left;
			Operator = op;
			Right = right;
		}

		/// <summary>
		/// The left operand.
		/// </summary>
		public LuaExpression Left { get; set; }

		/// <summary>
		/// The operator.
		/// </summary>
		public LuaBinaryOperator Operator { get; set; }

		/// <summary>
		/// The right operand.
		/// </summary>
		public LuaExpression Right { get; set; }

		internal override int Precedence
		{
			get { return LuaWriter.GetPrecedence(Operator); }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return LuaSlot.Of(Left, v => Left = v).Concat(LuaSlot.Of(Right, v => Right = v));
		}

		internal override void Write(LuaWriter writer)
		{
			int precedence = Precedence;
			// .. and ^ are right associative, the others left associative
			bool right = Operator == LuaBinaryOperator.Concatenate || Operator == LuaBinaryOperator.Power;
			writer.WriteOperand(Left, precedence, right);
			writer.Write(" " + LuaWriter.GetOperatorText(Operator) + " ");
			writer.WriteOperand(Right, precedence, !right);
		}
	}

	/// <summary>
	/// Unary operators of Lua.
	/// </summary>
	public enum LuaUnaryOperator
	{
		/// <summary><c>not</c></summary>
		Not,
		/// <summary><c>#</c></summary>
		Length,
		/// <summary><c>-</c></summary>
		Negate,
	}

	/// <summary>
	/// A unary operation <c>op expression</c>.
	/// </summary>
	public partial class LuaUnaryExpression : LuaExpression, ILuaExpressionsContainer
	{
		/// <summary>
		/// Creates an empty operation.
		/// </summary>
		public LuaUnaryExpression()
		{
		}

		/// <summary>
		/// Creates <c>op expression</c>.
		/// </summary>
		public LuaUnaryExpression(LuaUnaryOperator op, LuaExpression expression)
		{
			Operator = op;
			Expression = expression;
		}

		/// <summary>
		/// The operator.
		/// </summary>
		public LuaUnaryOperator Operator { get; set; }

		/// <summary>
		/// The operand.
		/// </summary>
		public LuaExpression Expression { get; set; }

		internal override int Precedence
		{
			get { return LuaWriter.UnaryPrecedence; }
		}

		/// <inheritdoc/>
		public IEnumerable<IList> GetNestedExpressions()
		{
			return LuaSlot.Of(Expression, v => Expression = v);
		}

		internal override void Write(LuaWriter writer)
		{
			writer.Write(Operator == LuaUnaryOperator.Not ? "not " : Operator == LuaUnaryOperator.Length ? "#" : "-");
			writer.WriteOperand(Expression, LuaWriter.UnaryPrecedence, false);
		}
	}
}
