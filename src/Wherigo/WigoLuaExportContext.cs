/*
 * Holds the state of one Lua export of a cartridge, plus helpers that turn model objects into Lua
 * statements. Exporters append to Statements. GetStatements temporarily redirects that list to a
 * caller's list while each action's LuaExport runs, and GetFunctionStatements also swaps in a
 * fresh locals table, then both are restored. Strings pass through diacritic removal and the
 * optional string encoder. Names come from the validation context, and per-context tables keep
 * resource file names unique and object Guids stable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Urwigo.Wherigo.LuaModel;

namespace LorroRex.Urwigo.Wherigo
{
	public class WigoLuaExportContext
	{
		WigoCartridge m_cartridge;
		WigoValidationContext m_validated;
		IList<LuaStatement> m_statements;
		IWigoExportPackager m_packager;
		IWigoStringEncoder m_stringEncoder;
		/// <summary>
		/// Gives each object one Guid for the lifetime of this context; GetId fills it lazily.
		/// </summary>
		Dictionary<Object, Guid> m_objectToId = new Dictionary<Object, Guid>();
		HashSet<String> m_resourceNames = new HashSet<String>();

		/// <summary>
		/// Gets reference to the cartridge.
		/// </summary>
		public WigoCartridge Cartridge
		{
			get { return m_cartridge; }
		}

		/// <summary>
		/// Gets reference to validation context.
		/// </summary>
		public WigoValidationContext Validated
		{
			get { return m_validated; }
		}

		public String CartridgeDirectory
		{
			get;
			set;
		}

		public bool DisableProtection
		{
			get;
			set;
		}

		public LuaName CartridgeIdentifier
		{
			get { return GetName(m_cartridge); }
		}

		public IList<LuaStatement> Statements
		{
			get { return m_statements; }
		}

		public IWigoExportPackager Packager
		{
			get { return m_packager; }
		}

		public IWigoStringEncoder StringEncoder
		{
			get { return m_stringEncoder; }
			internal set { m_stringEncoder = value; }
		}

		public CartridgeUserCodeProcessor UserCodeProcessor
		{
			get;
			internal set;
		}

		public Dictionary<string, LuaExpression> Locals
		{
			get { return m_locals; }
			set { m_locals = value; }
		}

		public bool RemoveDiacritic
		{
			get;
			set;
		}

		/// <summary>
		/// Diacritic removal starts enabled, while the string encoder stays null until assigned, so
		/// strings are emitted as plain literals until then.
		/// </summary>
		internal WigoLuaExportContext(WigoCartridge cartridge, WigoValidationContext validated, LuaCollection<LuaStatement> statements, IWigoExportPackager packager)
		{
			m_cartridge = cartridge;
			m_validated = validated;
			m_statements = statements;
			m_packager = packager;
			RemoveDiacritic = true;
		}

		public String ProcessString(String value)
		{
			if (RemoveDiacritic)
				return DiacriticRemover.Convert(value);
			else
				return value;
		}

		/// <summary>
		/// Emits Lua of the form for k, v in pairs(_G[cartridge][AllZObjects]) do v.Visible =
		/// false; v.Active = false end, with every index key passed through the string encoder.
		/// </summary>
		public LuaStatement GenerateDisableCartridge()
		{
			LuaGenericForStatement fs = new LuaGenericForStatement();
			
			fs.Names.Add("k");
			fs.Names.Add("v");
			

			fs.Expressions.Add(
				new LuaFunctionCallExpression(new LuaName("pairs"), null,
					this.GetMemberObfuscated(GetName(m_cartridge).Name, "AllZObjects")));

			fs.Statements.Add(
				new LuaAssignmentStatement(
					GetMemberObfuscated(new LuaName("v"), "Visible"),
					new LuaValueExpression(false)));

			fs.Statements.Add(
				new LuaAssignmentStatement(
					GetMemberObfuscated(new LuaName("v"), "Active"),
					new LuaValueExpression(false)));

			return fs;
		}

		public LuaExpression GetMemberObfuscated(params String[] names)
		{
			return GetMemberObfuscated(new LuaName("_G"), names);
		}

		/// <summary>
		/// Chains one index per name, e.g. the names "a" and "b" give exp[a][b], with each key
		/// encoded when an encoder is set.
		/// </summary>
		public LuaExpression GetMemberObfuscated(LuaExpression exp, params String[] names)
		{
			foreach (String name in names)
				exp = new LuaIndexExpression(exp, GetObfuscatedString(name));
			return exp;
		}

		/// <summary>
		/// Hashes the processed ASCII bytes (non-ASCII characters become '?') with a running
		/// multiplier, reducing every step modulo 65535, e.g. "A" gives (0*63689 + 65) % 65535 =
		/// 65; the result is returned as a Double.
		/// </summary>
		public Double Hash(String text, bool lowercase)
		{
			const long m = 378551;
			long a = 63689;

			const long H1 = 65535;

			long hash = 0;

			text = ProcessString(text);

			if (lowercase)
				text = text.ToLowerInvariant();

			foreach (byte c in Encoding.ASCII.GetBytes(text))
			{
				hash = (hash * a + c) % H1;
				a = (a * m) % H1;
			}

			return hash;
		}

		public LuaExpression GetObfuscatedString(String str)
		{
			if (m_stringEncoder != null)
				return m_stringEncoder.EncodeString(str);
			else
				return new LuaValueExpression(str);
		}

		/// <summary>
		/// Strings are processed first and encoded only when both the caller and the cartridge ask
		/// for it. The listed enum types are written as their member names, distances build their
		/// own expression, and anything else is wrapped as a literal.
		/// </summary>
		public LuaExpression GetValue(Object value, bool obfuscate)
		{
			String str = value as String;

			if (str != null)
			{
				str = ProcessString(str);

				if (obfuscate && m_cartridge.ObfuscateStrings)
					return GetObfuscatedString(str);
				else
					return new LuaValueExpression(str);
			}
			else if (value is WigoDistance)
			{
				return ((WigoDistance)value).GetLuaExpression();
			}
			else if (value is WigoTaskCorrectness || value is WigoZoneShowObjects || value is WigoDistanceUnit || value is WigoTimerType || value is WigoInputType || value is WigoCharacterGender)
			{
				return new LuaValueExpression(value.ToString());
			}
			else
			{
				return new LuaValueExpression(value);
			}
		}

		public LuaExpression GetValue(Object value)
		{
			return GetValue(value, true);
		}

		/// <summary>
		/// Keeps only the ASCII letters, digits, '-' and '_' of the base name, then appends a
		/// counter until the name is unused, e.g. "my pic.jpg" gives "mypic.jpg", then
		/// "mypic1.jpg". A name ending in a digit gets '_' first, so "img2.png" repeats as
		/// "img2_1.png" rather than "img21.png".
		/// </summary>
		public String CreateResourceName(String filename)
		{
			StringBuilder sb = new StringBuilder();

			String name = DiacriticRemover.Convert(Path.GetFileNameWithoutExtension(filename));

			foreach (var c in name)
				if ("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_".IndexOf(c) != -1)
					sb.Append(c);

			name = sb.ToString();

			String ext = Path.GetExtension(filename);

			for (int i = 0; ; i++)
			{
				sb.Length = 0;
				sb.Append(name);

				if (i != 0)
				{
					if (sb.Length > 0 && Char.IsDigit(sb[sb.Length - 1]))
						sb.Append('_');
					sb.Append(i);
				}

				sb.Append(ext);

				if (m_resourceNames.Add(sb.ToString()))
					return sb.ToString();
			}
		}

		/// <summary>
		/// Requires obj to be a WigoObjectBase; the cast throws otherwise.
		/// </summary>
		public LuaName GetName(IWigoObjectBase obj)
		{
			return (LuaName)m_validated.GetIdentifier((WigoObjectBase)obj);
		}

		public Guid GetId(Object obj)
		{
			Guid retVal;

			if (!m_objectToId.TryGetValue(obj, out retVal))
			{
				retVal = Guid.NewGuid();
				m_objectToId[obj] = retVal;
			}

			return retVal;
		}

		/// <summary>
		/// Current objects are addressed through _G[name], commands as parent.Commands.name, and
		/// everything else by its bare identifier; AddConstructor and AddSetProperty assign through
		/// this.
		/// </summary>
		public LuaExpression GetExpression(IWigoObjectBase owner)
		{
			if (owner is IWigoCurrentObject)
			{
				return new LuaIndexExpression(new LuaName("_G"), GetName(owner));
			}
			else if (owner is WigoCommand)
			{
				return new LuaMemberExpression(new LuaMemberExpression(GetName(owner.Parent), new LuaName("Commands")), GetName(owner));
			}
			else
			{
				return GetName(owner);
			}
		}


		public void AddConstructor(WigoObjectBase owner, LuaExpression expression)
		{
			Statements.Add(new LuaAssignmentStatement(GetExpression(owner), expression));
		}

		public void AddSetProperty(WigoObjectBase owner, String name, LuaExpression expression)
		{
			Statements.Add(new LuaAssignmentStatement(new LuaMemberExpression(GetExpression(owner), new LuaName(name)), expression));
		}

		private Dictionary<String, LuaExpression> m_locals;

		/// <summary>
		/// Locals registered while the actions export are inserted one by one at index 0, so they
		/// precede the body but appear in reverse enumeration order; the enclosing function's table
		/// is then restored.
		/// </summary>
		public void GetFunctionStatements(IList<LuaStatement> statements, System.Collections.IEnumerable actions)
		{
			var temp = m_locals;
			m_locals = new Dictionary<string, LuaExpression>();

			GetStatements(statements, actions);

			// write locals
			foreach (var local in m_locals)
				statements.Insert(0, new LuaAssignmentStatement(true, new LuaName(local.Key), local.Value));

			m_locals = temp;
		}

		public void GetStatements(IList<LuaStatement> statements, System.Collections.IEnumerable actions)
		{
			// The finally restores the outer list even if an action throws, so nested calls write
			// back to the right target.
			IList<LuaStatement> temp = m_statements;
			try
			{
				m_statements = statements;

				foreach (IStatementAction action in actions)
					action.LuaExport(this);
			}
			finally
			{
				m_statements = temp;
			}
		}

		public static bool GetIsMethodGenerated(FunctionAction action)
		{
			return action.Enabled && action.Actions.Count > 0;
		}

		/// <summary>
		/// Generates only for an enabled action with child actions, unless force is set. With an
		/// owner, name must hold exactly one element (Single throws otherwise) and becomes a method
		/// on the owner; otherwise name is the full path. A forced but disabled action yields a
		/// function holding only the prefix.
		/// </summary>
		public LuaFunctionStatement AddMethod(WigoObjectBase owner, LuaName[] name, IEnumerable<LuaStatement> prefix, FunctionAction action, bool force, params LuaName[] parameters)
		{
			if (GetIsMethodGenerated(action) || force)
			{
				var method = new LuaFunctionStatement();

				method.Parameters.AddRange(parameters);

				if (owner != null)
				{
					method.Method = name.Single();
					method.Path.Add(GetName(owner));
				}
				else
				{
					method.Path.AddRange(name);
				}

				if (prefix != null)
					method.Statements.AddRange(prefix);

				if (action.Enabled)
					GetFunctionStatements(method.Statements, action.GetEnabledActions());

				Statements.Add(method);

				return method;
			}
			else
			{
				return null;
			}
		}

		public LuaFunctionStatement AddMethod(WigoObjectBase owner, String name, IEnumerable<LuaStatement> prefix, FunctionAction action, bool force, params LuaName[] parameters)
		{
			return AddMethod(owner, new LuaName[] { name }, prefix, action, force, parameters);
		}

		public LuaFunctionStatement AddMethod(WigoObjectBase owner, String name, FunctionAction action, bool force, params LuaName[] parameters)
		{
			return AddMethod(owner, new LuaName[] { name }, null, action, force, parameters);
		}
	}
}
