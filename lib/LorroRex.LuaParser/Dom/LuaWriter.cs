using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LorroRex.LuaParser.Dom
{
	/// <summary>
	/// Writes DOM nodes as Lua 5.1 source text to a <see cref="TextWriter"/>, indenting blocks with tabs.
	/// </summary>
	public class LuaWriter
	{
		internal const int AtomPrecedence = 10;
		internal const int UnaryPrecedence = 7;

		private readonly TextWriter m_writer;
		private int m_indent;
		private bool m_lineStart = true;
		private char m_last = '\n';

		/// <summary>
		/// Creates a writer that writes through to the text writer.
		/// </summary>
		public LuaWriter(TextWriter writer)
		{
			m_writer = writer;
		}

		internal static string Render(Action<LuaWriter> write)
		{
			using(StringWriter sw = new StringWriter(CultureInfo.InvariantCulture))
			{
				write(new LuaWriter(sw));
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes text; at the start of a line the indentation comes first. Newlines inside the text are kept as they are.
		/// </summary>
		internal void Write(string text)
		{
			if(string.IsNullOrEmpty(text))
				return;
			if(m_lineStart)
			{
				m_writer.Write(new string('\t', m_indent));
				m_lineStart = false;
			}
			// "-" followed by "-" would start a comment
			if(m_last == '-' && text[0] == '-')
				m_writer.Write(' ');
			m_writer.Write(text);
			m_last = text[text.Length - 1];
		}

		internal void WriteLine()
		{
			m_writer.WriteLine();
			m_lineStart = true;
			m_last = '\n';
		}

		/// <summary>
		/// Writes each statement followed by a new line.
		/// </summary>
		internal void WriteStatements(IList<LuaStatement> statements)
		{
			for(int i = 0; i < statements.Count; i++)
			{
				LuaStatement statement = statements[i];
				// Lua accepts return only as the last statement of a block
				bool wrap = statement is LuaReturnStatement && !IsLast(statements, i);
				// a line beginning with ( would continue a call of the statement before it
				if(BeginsWithParenthesis(statement) && !IsFirst(statements, i))
					Write(";");
				if(wrap)
					Write("do ");
				statement.Write(this);
				if(wrap)
					Write(" end");
				WriteLine();
			}
		}

		private static bool IsLast(IList<LuaStatement> statements, int index)
		{
			for(int i = index + 1; i < statements.Count; i++)
				if(!IsBlank(statements[i]))
					return false;
			return true;
		}

		private static bool IsFirst(IList<LuaStatement> statements, int index)
		{
			for(int i = 0; i < index; i++)
				if(!IsBlank(statements[i]))
					return false;
			return true;
		}

		// comments and empty snippets write no Lua statement
		private static bool IsBlank(LuaStatement statement)
		{
			LuaSnippetStatement snippet = statement as LuaSnippetStatement;
			return statement is LuaComment || (snippet != null && string.IsNullOrWhiteSpace(snippet.Code));
		}

		private static bool BeginsWithParenthesis(LuaStatement statement)
		{
			LuaExpressionStatement expression = statement as LuaExpressionStatement;
			if(expression != null)
				return expression.Expression != null && expression.Expression.StartsWithParenthesis;
			LuaAssignmentStatement assignment = statement as LuaAssignmentStatement;
			return assignment != null && !assignment.IsLocal && assignment.Variables.Count > 0
				&& assignment.Variables[0] != null && assignment.Variables[0].StartsWithParenthesis;
		}

		/// <summary>
		/// Whether a prefix written before a suffix begins with <c>(</c>.
		/// </summary>
		internal static bool StartsWithParenthesis(LuaExpression prefix)
		{
			return prefix == null || !prefix.IsPrefix || prefix.StartsWithParenthesis;
		}

		/// <summary>
		/// Ends the current line and writes the statements one level deeper; the next text starts a new line.
		/// </summary>
		internal void WriteBlock(IList<LuaStatement> statements)
		{
			WriteLine();
			m_indent++;
			WriteStatements(statements);
			m_indent--;
		}

		/// <summary>
		/// Writes <c>(params)</c>, the body and <c>end</c>.
		/// </summary>
		internal void WriteFunctionBody(IList<LuaName> parameters, IList<LuaStatement> statements)
		{
			Write("(");
			for(int i = 0; i < parameters.Count; i++)
			{
				if(i > 0)
					Write(", ");
				Write(parameters[i].Name);
			}
			Write(")");
			WriteBlock(statements);
			Write("end");
		}

		/// <summary>
		/// Writes an expression where any expression may stand (null writes <c>nil</c>).
		/// </summary>
		internal void WriteExpression(LuaExpression expression)
		{
			if(expression == null)
				Write("nil");
			else
				expression.Write(this);
		}

		internal void WriteExpressions(IList<LuaExpression> expressions)
		{
			for(int i = 0; i < expressions.Count; i++)
			{
				if(i > 0)
					Write(", ");
				WriteExpression(expressions[i]);
			}
		}

		/// <summary>
		/// Writes an operand of an operator of the precedence, in parentheses when it binds more loosely
		/// (or equally, when <paramref name="parenthesizeEqual"/> is set for the side the operator does not associate to).
		/// </summary>
		internal void WriteOperand(LuaExpression operand, int precedence, bool parenthesizeEqual)
		{
			int own = operand == null ? AtomPrecedence : operand.Precedence;
			WriteParenthesized(operand, own < precedence || (own == precedence && parenthesizeEqual));
		}

		/// <summary>
		/// Writes the expression before <c>.</c>, <c>:</c>, <c>[</c> or <c>(</c>, in parentheses unless it is a prefix expression.
		/// </summary>
		internal void WritePrefix(LuaExpression expression)
		{
			WriteParenthesized(expression, expression == null || !expression.IsPrefix);
		}

		private void WriteParenthesized(LuaExpression expression, bool parenthesize)
		{
			if(parenthesize)
				Write("(");
			WriteExpression(expression);
			if(parenthesize)
				Write(")");
		}

		internal static int GetPrecedence(LuaBinaryOperator op)
		{
			switch(op)
			{
				case LuaBinaryOperator.Or:
					return 1;
				case LuaBinaryOperator.And:
					return 2;
				case LuaBinaryOperator.Equal:
				case LuaBinaryOperator.NotEqual:
				case LuaBinaryOperator.Less:
				case LuaBinaryOperator.LessOrEqual:
				case LuaBinaryOperator.Greater:
				case LuaBinaryOperator.GreaterOrEqual:
					return 3;
				case LuaBinaryOperator.Concatenate:
					return 4;
				case LuaBinaryOperator.Add:
				case LuaBinaryOperator.Subtract:
					return 5;
				case LuaBinaryOperator.Power:
					return 8;
				default:
					return 6;
			}
		}

		internal static string GetOperatorText(LuaBinaryOperator op)
		{
			switch(op)
			{
				case LuaBinaryOperator.Add: return "+";
				case LuaBinaryOperator.Subtract: return "-";
				case LuaBinaryOperator.Multiply: return "*";
				case LuaBinaryOperator.Divide: return "/";
				case LuaBinaryOperator.Modulo: return "%";
				case LuaBinaryOperator.Power: return "^";
				case LuaBinaryOperator.Concatenate: return "..";
				case LuaBinaryOperator.And: return "and";
				case LuaBinaryOperator.Or: return "or";
				case LuaBinaryOperator.Equal: return "==";
				case LuaBinaryOperator.NotEqual: return "~=";
				case LuaBinaryOperator.Less: return "<";
				case LuaBinaryOperator.LessOrEqual: return "<=";
				case LuaBinaryOperator.Greater: return ">";
				case LuaBinaryOperator.GreaterOrEqual: return ">=";
				default: throw new ArgumentOutOfRangeException("op");
			}
		}

		/// <summary>
		/// Formats a number in invariant culture with round-trip precision (integers without a decimal point).
		/// </summary>
		internal static string FormatNumber(double value)
		{
			if(double.IsNaN(value))
				return "(0/0)";
			if(double.IsInfinity(value))
				return value > 0 ? "(1/0)" : "(-1/0)";
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Quotes a string: <c>"</c> and <c>\</c> escaped, new lines as <c>\n</c> / <c>\r</c>, other control characters as <c>\ddd</c>.
		/// </summary>
		internal static string QuoteString(string value)
		{
			StringBuilder sb = new StringBuilder(value.Length + 2);
			sb.Append('"');
			foreach(char c in value)
			{
				switch(c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					default:
						if(c < ' ' || c == '\x7f')
							sb.Append('\\').Append(((int)c).ToString("000", CultureInfo.InvariantCulture));
						else
							sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}

		/// <summary>
		/// Writes a string in long brackets <c>[==[...]==]</c> whose level does not occur in the text.
		/// </summary>
		internal static string LongString(string value)
		{
			string level = GetLongBracketLevel(value);
			// Lua drops a new line that directly follows the opening bracket
			string lead = value.StartsWith("\r\n", StringComparison.Ordinal) ? "\r\n"
				: value.StartsWith("\n", StringComparison.Ordinal) ? "\n"
				: value.StartsWith("\r", StringComparison.Ordinal) ? "\r" : "";
			return "[" + level + "[" + lead + value + "]" + level + "]";
		}

		/// <summary>
		/// Returns the <c>=</c> signs of the lowest long bracket level whose closing bracket the text cannot end early.
		/// </summary>
		internal static string GetLongBracketLevel(string text)
		{
			string padded = text + "]";
			// Lua 5.1 also rejects a nested [[ inside a level 0 bracket
			int level = text.Contains("[[") ? 1 : 0;
			while(padded.Contains("]" + new string('=', level) + "]"))
				level++;
			return new string('=', level);
		}
	}
}
