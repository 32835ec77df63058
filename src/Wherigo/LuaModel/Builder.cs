/*
 * Accepts only an empty Lua table assigned to a BuilderVar member and stores a fresh Variable
 * sharing this object's GlobalContext in its place; a null, non-table or non-empty value throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser.Exceptions;
using LorroRex.LuaParser.Interpreter;
using LorroRex.Urwigo.Wherigo.LuaModel;

namespace LorroRex.Urwigo.Wherigo.LuaModel
{
	public class BuilderVar : BaseObject
	{
		protected override Boolean SetValueOverride(Object name, Object value)
		{
			var c = value as LuaDictionaryContext;
			if (c == null || c.Dictionary.Count > 0)
				throw new ArgumentException("Expected empty table");

			value = new Variable() { GlobalContext = GlobalContext };
			return base.SetValueOverride(name, value);
		}
	}
}
