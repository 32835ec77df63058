using System;

namespace LorroRex.LuaParser.Exceptions
{
	/// <summary>
	/// Base of the errors raised while reading or evaluating Lua code; carries the source position.
	/// </summary>
	public class LuaException : Exception
	{
		/// <summary>
		/// Gets the 1-based line of the error (0 when unknown).
		/// </summary>
		public int Line { get; private set; }

		/// <summary>
		/// Gets the 0-based character position of the error in its line.
		/// </summary>
		public int CharPositionInLine { get; private set; }

		/// <summary>
		/// Gets the description of the error without its position.
		/// </summary>
		public string Description { get; private set; }

		/// <summary>
		/// Creates an error at the given position; the message reads "line L, column C: description" (C 1-based).
		/// </summary>
		public LuaException(int line, int charPositionInLine, string description)
			: base(line > 0 ? string.Format("line {0}, column {1}: {2}", line, charPositionInLine + 1, description) : description)
		{
			Line = line;
			CharPositionInLine = charPositionInLine;
			Description = description;
		}
	}

	/// <summary>
	/// A Lua 5.1 syntax error found by <see cref="LorroRex.LuaParser.Grammar.LuaParser"/>.
	/// </summary>
	public class LuaSyntaxException : LuaException
	{
		/// <summary>
		/// Creates a syntax error at the given position.
		/// </summary>
		public LuaSyntaxException(int line, int charPositionInLine, string description)
			: base(line, charPositionInLine, description)
		{
		}
	}

	/// <summary>
	/// An error raised by the interpreter while executing or evaluating code.
	/// </summary>
	public class LuaRuntimeException : LuaException
	{
		/// <summary>
		/// Creates a runtime error at the given position (line 0 when unknown).
		/// </summary>
		public LuaRuntimeException(int line, int charPositionInLine, string description)
			: base(line, charPositionInLine, description)
		{
		}
	}
}
