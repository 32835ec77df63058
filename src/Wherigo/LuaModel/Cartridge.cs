using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LorroRex.LuaParser.Exceptions;
using LorroRex.LuaParser.Grammar;
using LorroRex.LuaParser.Interpreter;

namespace LorroRex.Urwigo.Wherigo.LuaModel
{
	/// <summary>
	/// The global context of a Wherigo Builder cartridge: runs the Builder's <c>.lua</c> file with the <c>Wherigo</c>
	/// constructors and keeps the globals it sets (objects, cartridge variables) in file order.
	/// </summary>
	public class CartridgeContext : ILuaContext
	{
		private const string BuilderVarName = "buildervar";
		private readonly LuaDictionaryContext m_globals = new LuaDictionaryContext(null, null);

		/// <summary>
		/// Creates the context with the globals a Builder file expects: <c>require</c>, <c>Wherigo</c> and <c>buildervar</c>.
		/// </summary>
		public CartridgeContext()
		{
			// Created first, so that the buildervar global and SetValue both refer to this same
			// instance.
			BuilderVar = new BuilderVar { GlobalContext = this };
			var wherigo = new LuaDictionaryContext(null, null);
			wherigo.SetValue("ZCartridge", Constructor<Cartridge>());
			wherigo.SetValue("ZMedia", Constructor<Media>());
			wherigo.SetValue("Zone", Constructor<Zone>());
			wherigo.SetValue("ZCharacter", Constructor<Character>());
			wherigo.SetValue("ZItem", Constructor<Item>());
			wherigo.SetValue("ZTask", Constructor<Task>());
			wherigo.SetValue("ZTimer", Constructor<Timer>());
			wherigo.SetValue("ZInput", Constructor<Input>());
			wherigo.SetValue("ZCommand", Constructor<Command>());
			// A missing argument counts as 0, so ZonePoint(lat, lon) gets altitude 0.
			wherigo.SetValue("ZonePoint", new LuaClrFunction(args => new ZonePoint(Number(args, 0), Number(args, 1), Number(args, 2))));
			// The unit name is matched case-insensitively. An absent or nil unit means Meters, so
			// Distance(10) is 10 meters. An unknown name throws.
			wherigo.SetValue("Distance", new LuaClrFunction(args => new Distance(Number(args, 0),
				(WigoDistanceUnit)Enum.Parse(typeof(WigoDistanceUnit), args.Length > 1 && args[1] != null ? args[1].ToString() : "Meters", true))));
			wherigo.SetValue("Player", new PlayerObject { GlobalContext = this, Name = "Player" });
			// Wherigo.INVALID_ZONEPOINT is nil: an unset field
			m_globals.SetValue("require", new LuaClrFunction(args => null));
			m_globals.SetValue("Wherigo", wherigo);
			m_globals.SetValue(BuilderVarName, BuilderVar);
		}

		/// <summary>
		/// Gets the Builder's variable declarations (<c>buildervar.X = {}</c>): <see cref="Variable"/> values keyed by identifier.
		/// </summary>
		public BuilderVar BuilderVar { get; private set; }

		/// <summary>
		/// Runs the text of a Builder cartridge found in <paramref name="directory"/> (the folder its media paths are
		/// relative to). A syntax or evaluation error is thrown as <see cref="BuilderImportException"/> with the line
		/// and the (1-based) character of the failing code.
		/// </summary>
		public void LoadString(string directory, string text)
		{
			try
			{
				LuaNode tree;
				using (var reader = new StringReader(text))
					tree = LuaParser.Grammar.LuaParser.ParseText(reader);
				new LuaTreeParser { Options = LuaGrammarParserOptions.RecognizeExpressionStatements }.ParseChunk(tree).Execute(this);
			}
			catch (LuaException e)
			{
				// CharPositionInLine counts from 0, so column 0 is reported as character 1.
				throw new BuilderImportException(e.Line, e.CharPositionInLine + 1, e.Description);
			}
		}

		/// <inheritdoc/>
		public object GetValue(object key)
		{
			return m_globals.GetValue(key);
		}

		/// <summary>
		/// Sets a global; <c>buildervar = {}</c> keeps the <see cref="BuilderVar"/> table, which the file then fills.
		/// </summary>
		public void SetValue(object key, object value)
		{
			// Keeps buildervar = {} from replacing BuilderVar. Otherwise the declarations that
			// follow would land in a plain table and be lost.
			if (!(BuilderVarName.Equals(key) && value is LuaDictionaryContext))
				m_globals.SetValue(key, value);
		}

		/// <summary>
		/// Enumerates the globals in the order they were first set.
		/// </summary>
		public IEnumerator<LuaField> GetEnumerator()
		{
			return m_globals.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns the constructor <c>Wherigo.ZXxx(cartridge)</c>, or the table form <c>Wherigo.ZXxx{ Cartridge = c, ... }</c>
		/// whose other fields are set on the new object (so <c>Wherigo.ZCommand{ Text = ... }</c> too).
		/// </summary>
		private LuaClrFunction Constructor<T>() where T : BaseObject, new()
		{
			return new LuaClrFunction(args =>
			{
				var value = new T { GlobalContext = this };
				// A missing or non-table first argument yields an object with default values.
				var table = args.Length > 0 ? args[0] as LuaDictionaryContext : null;
				if (table != null)
					foreach (LuaField field in table)
						if (!"Cartridge".Equals(field.Key))
							value.SetValue(field.Key, field.Value);
				return value;
			});
		}

		private static double Number(object[] args, int index)
		{
			// A missing trailing argument reads as 0. A present value that cannot be turned into a
			// number throws with its Lua type name.
			double? number = index < args.Length ? LuaOperations.ToNumber(args[index]) : 0;
			if (number == null)
				throw new ArgumentException("Number expected instead of " + LuaOperations.TypeName(args[index]));
			return number.Value;
		}
	}
}
