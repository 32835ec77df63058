/*
 * Rewrites user Lua code so that calls of the form require("name") are inlined when the owning
 * cartridge has InlineRequires set. The public string methods parse the code, walk the syntax tree
 * depth first, and replace each such call with _Urwigo.InlineRequire(id). Each distinct module
 * file is read, processed the same way and stored once as a function body in ModuleFuncs under its
 * numeric id. Modules maps each file's lower-cased full path to that id. Both collections grow
 * across all calls on one instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using LorroRex.LuaParser;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser.Grammar;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo
{
	public class CartridgeUserCodeProcessor
	{
		public Dictionary<string, int> Modules
		{
			get { return m_modules; }
		}

		public List<LuaFieldObject> ModuleFuncs
		{
			get { return m_moduleFuncs; }
		}

		private WigoCartridge m_owner;
		/// <summary>
		/// Keys are lower-cased full paths, so differently cased or relative spellings of one file
		/// share an id; ids run 0, 1, 2 in order of first sight.
		/// </summary>
		private Dictionary<string, int> m_modules = new Dictionary<string, int>();
		/// <summary>
		/// A module is appended only after its own requires are processed, so a nested module's
		/// function comes before the module that required it.
		/// </summary>
		private List<LuaFieldObject> m_moduleFuncs = new List<LuaFieldObject>();

		public CartridgeUserCodeProcessor(WigoCartridge owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Returns the code unchanged when inlining is off or the text fails to parse, but a
		/// CartridgeBuildException from a bad require still propagates.
		/// </summary>
		public string ProcessStatementsString(string code)
		{
			if(!m_owner.InlineRequires)
				return code;

			LuaChunk processedStatements = ProcessStatements(code);

			if(processedStatements != null)
				return processedStatements.ToString();

			return code;
		}

		/// <summary>
		/// Same contract as ProcessStatementsString, applied to a single expression.
		/// </summary>
		public string ProcessExpressionString(string code)
		{
			if(!m_owner.InlineRequires)
				return code;

			LuaExpression processedExpression = ProcessExpression(code);

			if(processedExpression != null)
				return processedExpression.ToString();

			return code;
		}

		private LuaChunk ProcessStatements(string code)
		{
			LuaChunk chunk;

			// Parse
			try
			{
				LuaNode node;

				using(StringReader sr = new StringReader(code))
				{
					node = LuaParser.Grammar.LuaParser.ParseText(sr);
				}

				chunk = new LuaTreeParser() { Options = LuaGrammarParserOptions.RecognizeExpressionStatements }.ParseChunk(node);
			}
			catch(Exception)
			{
				// Only parsing is guarded here; errors raised while rewriting requires are thrown
				// outside this try.
				return null;
			}

			// Process code objects
			ProcessCodeObjects(chunk.Statements);

			return chunk;
		}

		private LuaExpression ProcessExpression(string code)
		{
			LuaExpression expression;

			// Parse
			try
			{
				LuaNode node;

				using(StringReader sr = new StringReader(code))
				{
					node = LuaParser.Grammar.LuaParser.ParseExpressionText(sr);
				}

				expression = new LuaTreeParser() { Options = LuaGrammarParserOptions.RecognizeExpressionStatements }.ParseExpression(node);
			}
			catch(Exception)
			{
				return null;
			}

			// Process code objects
			LuaExpression processedObject = (LuaExpression)ProcessCodeObject(expression);

			// A root that is itself a require call gets replaced; otherwise nested nodes were
			// rewritten in place and the original expression is returned.
			return processedObject != null ? processedObject : expression;
		}

		/// <summary>
		/// Children are processed before the object itself, so requires nested in arguments or
		/// blocks are rewritten first; returns a replacement node or null.
		/// </summary>
		private object ProcessCodeObject(object obj)
		{
			ILuaStatementsContainer ls = obj as ILuaStatementsContainer;

			if(ls != null)
			{
				foreach(IList list in ls.GetNestedStatements())
				{
					ProcessCodeObjects(list);
				}
			}

			ILuaExpressionsContainer le = obj as ILuaExpressionsContainer;

			if(le != null)
			{
				foreach(IList list in le.GetNestedExpressions())
				{
					ProcessCodeObjects(list);
				}
			}

			return ProcessCodeObjectInner(obj);
		}

		private void ProcessCodeObjects(IList objects)
		{
			for(int i = 0; i < objects.Count; i++)
			{
				object processedObject = ProcessCodeObject(objects[i]);

				if(processedObject != null)
				{
					// A null result means the element is kept as is.
					objects[i] = processedObject;
				}
			}
		}

		private object ProcessCodeObjectInner(object obj)
		{
			if(m_owner.InlineRequires)
			{
				LuaFunctionCallExpression funcCall = obj as LuaFunctionCallExpression;

				// Only a plain call to the name require with one string literal argument
				// qualifies; a method-style call, another argument count or a non-literal argument
				// raises a build error.
				if(funcCall != null && funcCall.Expression is LuaName && ((LuaName)funcCall.Expression).Name == "require")
				{
					// Set and validate arguments
					if(funcCall.Method != null || funcCall.Args.Count != 1 || !(funcCall.Args[0] is LuaValueExpression) || !(((LuaValueExpression)funcCall.Args[0]).Value is string))
						throw new CartridgeBuildException(string.Format(WherigoRes.Exception_ModuleNotFound, funcCall));

					// Try getting module file path
					string file = ((string)((LuaValueExpression)funcCall.Args[0]).Value).Replace('/', '\\').Replace('.', '\\');
					string fullFile = m_owner.FindFileRequire(file);

					if(fullFile == null)
						throw new CartridgeBuildException(string.Format(WherigoRes.Exception_ModuleNotFound, funcCall));

					fullFile = Path.GetFullPath(fullFile).ToLower();

					// Get module id
					int moduleId;

					if(!m_modules.TryGetValue(fullFile, out moduleId))
					{
						// The id is registered before the file is read, so a module that requires
						// itself, directly or through others, reuses the id instead of recursing
						// without end.
						moduleId = m_modules.Count;
						m_modules[fullFile] = moduleId;

						LuaChunk chunk = ProcessStatements(File.ReadAllText(fullFile));

						if(chunk == null)
							throw new CartridgeBuildException(string.Format(WherigoRes.Exception_ModuleNotFound, funcCall));

						// The module's parsed statements become the body of an anonymous function
						// keyed by its id.
						LuaStatement[] s = chunk.Statements.ToArray();
						chunk.Statements.Clear();

						LuaFunctionExpression func = new LuaFunctionExpression();
						func.Statements.AddRange(s);

						m_moduleFuncs.Add(new LuaFieldObject() { Key = new LuaValueExpression(moduleId), Value = func });
					}

					// Return processed expression
					return new LuaFunctionCallExpression()
					{
						Expression = new LuaMemberExpression()
						{
							Expression = new LuaName("_Urwigo"),
							Name = new LuaName("InlineRequire"),
						},
						Args = { new LuaValueExpression(moduleId) }
					};
				}
			}

			// Any other node is left unchanged.
			return null;
		}
	}
}
