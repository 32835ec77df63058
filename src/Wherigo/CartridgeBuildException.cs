/*
 * Exception for failures while building a cartridge; its four constructors only pass message,
 * inner exception or serialization data to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace LorroRex.Urwigo.Wherigo
{
	[Serializable]
	public class CartridgeBuildException : Exception
	{
		public CartridgeBuildException() { }
		public CartridgeBuildException(string message) : base(message) { }
		public CartridgeBuildException(string message, Exception inner) : base(message, inner) { }
		protected CartridgeBuildException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
