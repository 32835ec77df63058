/*
 * Turns Lua 5.1 source text into a list of tokens that always ends with one Eof token. Tokenize
 * alternates two steps: SkipSpaceAndComments consumes blanks and collects comments as LuaNode
 * objects, then ReadToken reads one token, and the collected comments are attached to that token.
 * Every reader advances the shared position fields, and NewLine is the one place that moves the
 * line counter and line start, so reported columns stay right across line breaks. Malformed input
 * throws LuaSyntaxException carrying a line and column.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LorroRex.LuaParser.Exceptions;

namespace LorroRex.LuaParser.Grammar
{
	/// <summary>
	/// Kind of a <see cref="LuaToken"/>.
	/// </summary>
	internal enum LuaTokenKind
	{
		Name,
		Number,
		String,
		Symbol,
		Eof,
	}

	/// <summary>
	/// One token of Lua text; keywords and operators are symbols.
	/// </summary>
	internal class LuaToken
	{
		public LuaTokenKind Kind;
		public string Text;
		/// <summary>
		/// Holds the converted double for numbers and the decoded text for strings; names and
		/// symbols leave it null.
		/// </summary>
		public object Value;
		public int Line;
		public int Column;

		/// <summary>Comments met between the previous token and this one.</summary>
		public List<LuaNode> Comments;

		public bool Is(string symbol)
		{
			return Kind == LuaTokenKind.Symbol && Text == symbol;
		}
	}

	/// <summary>
	/// Splits Lua 5.1 text into tokens; comments are attached to the token that follows them.
	/// </summary>
	internal class LuaLexer
	{
		/// <summary>
		/// Keywords become Symbol tokens, so a parser tests them with Is just like operators.
		/// </summary>
		private static readonly HashSet<string> s_keywords = new HashSet<string>
		{
			"and", "break", "do", "else", "elseif", "end", "false", "for", "function", "if", "in",
			"local", "nil", "not", "or", "repeat", "return", "then", "true", "until", "while",
		};

		private readonly string m_text;
		private int m_pos;
		private int m_line = 1;
		/// <summary>
		/// Index of the first character of the current line; Column is m_pos minus it, zero based,
		/// so in "ab\ncd" the 'd' is at column 1.
		/// </summary>
		private int m_lineStart;

		public LuaLexer(string text)
		{
			// The skip stops before the line break, which SkipSpaceAndComments then consumes
			// through NewLine, keeping the line count right.
			m_text = text;
			// A first line starting with '#' (Unix exec. file) is skipped, as Lua does.
			if (m_text.StartsWith("#"))
				while (m_pos < m_text.Length && m_text[m_pos] != '\n' && m_text[m_pos] != '\r')
					m_pos++;
		}

		public List<LuaToken> Tokenize()
		{
			var tokens = new List<LuaToken>();
			while (true)
			{
				// Null when no comment was met; comments after the last token end up on the Eof
				// token.
				var comments = SkipSpaceAndComments();
				LuaToken token = ReadToken();
				token.Comments = comments;
				tokens.Add(token);
				if (token.Kind == LuaTokenKind.Eof)
					return tokens;
			}
		}

		private char Cur { get { return m_pos < m_text.Length ? m_text[m_pos] : '\0'; } }

		/// <summary>
		/// Past the end it returns '\0' like Cur; ReadNumber's offset -1 stays in range because at
		/// least one character has been consumed by then.
		/// </summary>
		private char At(int offset)
		{
			int p = m_pos + offset;
			return p < m_text.Length ? m_text[p] : '\0';
		}

		private int Column { get { return m_pos - m_lineStart; } }

		private bool AtEnd { get { return m_pos >= m_text.Length; } }

		private LuaSyntaxException Error(string message)
		{
			return new LuaSyntaxException(m_line, Column, message);
		}

		/// <summary>Consumes a line break (\n, \r, \r\n or \n\r) at the current position.</summary>
		private void NewLine()
		{
			char c = Cur;
			m_pos++;
			// A \r\n or \n\r pair counts as one line, but \n\n counts as two because the second
			// character equals the first.
			if ((Cur == '\n' || Cur == '\r') && Cur != c)
				m_pos++;
			m_line++;
			m_lineStart = m_pos;
		}

		private List<LuaNode> SkipSpaceAndComments()
		{
			List<LuaNode> comments = null;
			while (!AtEnd)
			{
				char c = Cur;
				if (c == '\n' || c == '\r')
					NewLine();
				else if (char.IsWhiteSpace(c))
					m_pos++;
				else if (c == '-' && At(1) == '-')
				{
					var node = new LuaNode(LuaNodeType.Comment, m_line, Column);
					m_pos += 2;
					// Called after skipping "--", so "--[==[" starts a long comment while "--[x"
					// falls back to a line comment.
					int level = LongBracketLevel();
					if (level >= 0)
					{
						node.Text = "--[" + new string('=', level) + "[";
						node.Value = ReadLongBracket(level, "comment");
					}
					else
					{
						node.Text = "--";
						int start = m_pos;
						while (!AtEnd && Cur != '\n' && Cur != '\r')
							m_pos++;
						// The line break is left unread so the loop's NewLine consumes it.
						node.Value = m_text.Substring(start, m_pos - start);
					}
					if (comments == null)
						comments = new List<LuaNode>();
					comments.Add(node);
				}
				else
					break;
			}
			return comments;
		}

		/// <summary>Returns the level of a long bracket "[==[" at the current position, or -1.</summary>
		private int LongBracketLevel()
		{
			if (Cur != '[')
				return -1;
			int level = 0;
			while (At(level + 1) == '=')
				level++;
			// For "[==[" this returns 2; for "[=x" it returns -1.
			return At(level + 1) == '[' ? level : -1;
		}

		/// <summary>Reads a long bracket text of the given level starting at its opening bracket.</summary>
		private string ReadLongBracket(int level, string what)
		{
			int line = m_line, column = Column;
			// Skips the opening bracket; a line break right after it is dropped, as in Lua.
			m_pos += level + 2;
			if (Cur == '\n' || Cur == '\r')
				NewLine();
			var sb = new StringBuilder();
			while (true)
			{
				if (AtEnd)
					throw new LuaSyntaxException(line, column, "unfinished long " + what);
				char c = Cur;
				if (c == ']')
				{
					int l = 0;
					while (At(l + 1) == '=')
						l++;
					// Only a closing bracket of the same level ends the text; "]=]" inside a level
					// 2 string keeps its ']' and reading goes on.
					if (l == level && At(l + 1) == ']')
					{
						m_pos += level + 2;
						return sb.ToString();
					}
					sb.Append(c);
					m_pos++;
				}
				else if (c == '\n' || c == '\r')
				{
					NewLine();
					// Every kind of line break is stored as a single '\n'.
					sb.Append('\n');
				}
				else
				{
					sb.Append(c);
					m_pos++;
				}
			}
		}

		private LuaToken ReadToken()
		{
			var token = new LuaToken { Line = m_line, Column = Column };
			if (AtEnd)
			{
				token.Kind = LuaTokenKind.Eof;
				token.Text = "<eof>";
				return token;
			}
			char c = Cur;
			int start = m_pos;
			if (char.IsLetter(c) || c == '_')
			{
				while (char.IsLetterOrDigit(Cur) || Cur == '_')
					m_pos++;
				token.Text = m_text.Substring(start, m_pos - start);
				token.Kind = s_keywords.Contains(token.Text) ? LuaTokenKind.Symbol : LuaTokenKind.Name;
			}
			else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(1))))
				ReadNumber(token);
			else if (c == '"' || c == '\'')
			{
				token.Kind = LuaTokenKind.String;
				token.Value = ReadString(c);
				token.Text = m_text.Substring(start, m_pos - start);
			}
			else if (c == '[' && LongBracketLevel() >= 0)
			{
				token.Kind = LuaTokenKind.String;
				// LongBracketLevel does not advance, so calling it again yields the same level.
				token.Value = ReadLongBracket(LongBracketLevel(), "string");
				token.Text = m_text.Substring(start, m_pos - start);
			}
			else
			{
				token.Kind = LuaTokenKind.Symbol;
				// Up to three characters are taken so "..." is matched before "..", which is
				// matched before ".".
				string two = m_text.Substring(m_pos, Math.Min(3, m_text.Length - m_pos));
				if (two == "...")
					token.Text = "...";
				else if (two.Length >= 2 && Array.IndexOf(new[] { "==", "~=", "<=", ">=", ".." }, two.Substring(0, 2)) >= 0)
					token.Text = two.Substring(0, 2);
				else if ("+-*/%^#<>=(){}[];:,.".IndexOf(c) >= 0)
					token.Text = c.ToString();
				else
					throw Error(string.Format("unexpected symbol near '{0}'", c));
				m_pos += token.Text.Length;
			}
			return token;
		}

		private void ReadNumber(LuaToken token)
		{
			int start = m_pos;
			token.Kind = LuaTokenKind.Number;
			// As Lua 5.1: digits, dots, an exponent with its sign, then any letters/digits; the whole is converted.
			while (char.IsLetterOrDigit(Cur) || Cur == '.' || Cur == '_' || ((Cur == '+' || Cur == '-') && (At(-1) == 'e' || At(-1) == 'E') && !IsHex(start)))
				m_pos++;
			// Letters are swallowed too, so "3abc" is read whole and then fails as malformed;
			// "1e+5" keeps its '+' because it follows 'e'.
			token.Text = m_text.Substring(start, m_pos - start);
			double value;
			ulong hex;
			// Hex digits after "0x" are parsed as an unsigned 64-bit value, so "0x1F" gives 31 and
			// more than 16 digits fail as malformed.
			if (IsHex(start))
			{
				if (!ulong.TryParse(token.Text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out hex))
					throw new LuaSyntaxException(token.Line, token.Column, string.Format("malformed number near '{0}'", token.Text));
				value = hex;
			}
			else if (!double.TryParse(token.Text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value))
				throw new LuaSyntaxException(token.Line, token.Column, string.Format("malformed number near '{0}'", token.Text));
			token.Value = value;
		}

		private bool IsHex(int start)
		{
			return m_text[start] == '0' && start + 1 < m_text.Length && (m_text[start + 1] == 'x' || m_text[start + 1] == 'X');
		}

		private string ReadString(char quote)
		{
			int line = m_line, column = Column;
			m_pos++;
			var sb = new StringBuilder();
			while (true)
			{
				// An unescaped line break is an error; an escaped one is handled in the switch
				// below.
				if (AtEnd || Cur == '\n' || Cur == '\r')
					throw new LuaSyntaxException(line, column, "unfinished string");
				char c = Cur;
				if (c == quote)
				{
					m_pos++;
					return sb.ToString();
				}
				if (c != '\\')
				{
					sb.Append(c);
					m_pos++;
					continue;
				}
				m_pos++;
				c = Cur;
				switch (c)
				{
					case 'a': sb.Append('\a'); m_pos++; break;
					case 'b': sb.Append('\b'); m_pos++; break;
					case 'f': sb.Append('\f'); m_pos++; break;
					case 'n': sb.Append('\n'); m_pos++; break;
					case 'r': sb.Append('\r'); m_pos++; break;
					case 't': sb.Append('\t'); m_pos++; break;
					case 'v': sb.Append('\v'); m_pos++; break;
					case '\n':
					case '\r':
						sb.Append('\n');
						// The backslash-newline becomes '\n', and NewLine also consumes the second
						// character of a \r\n pair.
						NewLine();
						break;
					default:
						// Reached when the text ends right after a backslash.
						if (AtEnd)
							throw new LuaSyntaxException(line, column, "unfinished string");
						if (char.IsDigit(c))
						{
							int code = 0;
							// At most three digits are read, so "\0659" gives 'A' followed by a
							// plain '9'.
							for (int i = 0; i < 3 && char.IsDigit(Cur); i++, m_pos++)
								code = code * 10 + (Cur - '0');
							// Unlike the other string errors, this one reports the position after
							// the digits, not the start of the string.
							if (code > 255)
								throw Error("escape sequence too large");
							sb.Append((char)code);
						}
						else
						{
							// \\, \", \' and any other escaped character stand for themselves.
							sb.Append(c);
							m_pos++;
						}
						break;
				}
			}
		}
	}
}
