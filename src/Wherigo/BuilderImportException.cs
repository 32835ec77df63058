/*
 * Exception raised when an import into the builder model fails, optionally carrying the line and
 * character position where it failed.
 */
using System;
using System.Runtime.Serialization;

namespace LorroRex.Urwigo.Wherigo
{
	[Serializable]
	public class BuilderImportException : Exception
	{
		public Int32 Line
		{
			get;
			private set;
		}

		public Int32 Character
		{
			get;
			private set;
		}

		public BuilderImportException()
		{

		}

		/// <summary>
		/// Only this constructor sets Line and Character; the other constructors leave both at
		/// zero.
		/// </summary>
		public BuilderImportException(Int32 line, Int32 character, String message)
			: base(message)
		{
			Line = line;
			Character = character;
		}

		public BuilderImportException(String message)
			: base(message)
		{
		}

		public BuilderImportException(String message, Exception inner)
			: base(message, inner)
		{
		}

		protected BuilderImportException(
			SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{
		}
	}
}
