using System;
using System.IO;
using System.Linq;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser.Exceptions;
using LorroRex.LuaParser.Grammar;
using LorroRex.LuaParser.Interpreter;
using Xunit;

namespace Urwigo.Tests
{
	/// <summary>
	/// Lua text is parsed into the DOM and written back, syntax errors carry their position, and the interpreter
	/// evaluates Builder-style code into tables, CLR-backed objects and stored functions.
	/// </summary>
	public class LuaParserTests
	{
		private static LuaChunk Parse(string code)
		{
			// This option turns call statements into LuaExpressionStatement, which the casts on
			// Statements[2] rely on.
			return new LuaTreeParser { Options = LuaGrammarParserOptions.RecognizeExpressionStatements }.ParseChunk(LuaParser.ParseText(new StringReader(code)));
		}

		private static LuaExpression ParseExpression(string code)
		{
			return new LuaTreeParser().ParseExpression(LuaParser.ParseExpressionText(new StringReader(code)));
		}

		[Fact]
		public void ParseThenWriteEveryStatementAndExpression()
		{
			// The input joins lines with \n, but the writer ends lines with Environment.NewLine,
			// so the expected text uses that.
			string code = string.Join("\n",
				"-- line", "--[==[ block ]] ]==]",
				"require \"Wherigo\"",
				"local a, b = 0x10, 1.5e2, 'it\\'s\\n'",
				"local c",
				"function obj.tbl:OnEnter(p, ...) return p, ... end",
				"local function f() end",
				"(f())()",
				"x, y[1], z.w = #t, -a ^ 2, not (a or b) and (a - b) - c",
				"t = {1, [k] = [[long]]; name = function(action) end, o:m{2}, f\"s\"}",
				"if a == 1 then do end elseif a ~= b then print(a .. (b .. c)) else end",
				"for i = 1, 10, 2 do while i < 3 do break end end",
				"for k, v in pairs(t) do repeat local q = (f()) until q >= 2 or q <= 1 and q > 0 end",
				"return a % b * c / -1");
			LuaChunk chunk = Parse(code);
			// Numbers come back in decimal: 0x10 is 16 and 1.5e2 is 150. The block comment gets
			// the lowest bracket level its text allows. Parentheses stay only where they change
			// meaning: (f()) keeps one value, but (a - b) - c loses them.
			string expected = string.Join(Environment.NewLine,
				"-- line", "--[=[ block ]] ]=]",
				"require(\"Wherigo\")",
				"local a, b = 16, 150, \"it's\\n\"",
				"local c",
				"function obj.tbl:OnEnter(p, ...)", "\treturn p, ...", "end",
				"local function f()", "end",
				";(f())()",
				"x, y[1], z.w = #t, -a ^ 2, not (a or b) and a - b - c",
				"t = {1, [(k)] = [[long]], name = function(action)", "end, o:m({2}), f(\"s\")}",
				"if a == 1 then", "\tdo", "\tend", "elseif a ~= b then", "\tprint(a .. b .. c)", "else", "end",
				"for i = 1, 10, 2 do", "\twhile i < 3 do", "\t\tbreak", "\tend", "end",
				"for k, v in pairs(t) do", "\trepeat", "\t\tlocal q = (f())", "\tuntil q >= 2 or q <= 1 and q > 0", "end",
				"return a % b * c / -1", "");
			Assert.Equal(expected, chunk.ToString());
			// Shapes the exporters and the Builder import rely on
			var function = (LuaFunctionStatement)chunk.Statements[5];
			Assert.Equal(new[] { "obj", "tbl" }, function.Path.Select(n => n.Name));
			Assert.Equal("OnEnter", function.Method.Name);
			// Lines count from 1 and columns from 0. "tbl" starts after "function obj.", which is
			// 13 characters.
			Assert.Equal(6, function.Path[1].Node.Line);
			Assert.Equal(13, function.Path[1].Node.CharPositionInLine);
			var call = (LuaFunctionCallExpression)((LuaExpressionStatement)chunk.Statements[2]).Expression;
			Assert.Equal("Wherigo", ((LuaValueExpression)call.Args.Single()).Value);
			var table = (LuaTableConstructorExpression)((LuaAssignmentStatement)chunk.Statements[9]).Expressions[0];
			// Positional fields have a null key. [k] keeps its brackets as a parenthesized key,
			// and name = is a LuaName.
			Assert.Equal(new[] { null, "LuaParenthesizedExpression", "LuaName", null, null }, table.Fields.Select(f => f.Key == null ? null : f.Key.GetType().Name));
			// Numbers are parsed as double, so 1 becomes 1.0.
			Assert.Equal(1.0, ((LuaValueExpression)table.Fields[0].Value).Value);
			var ifStatement = (LuaIfStatement)chunk.Statements[10];
			Assert.Single(ifStatement.ElseIfs);
			// An else with no statements is an empty list; an if without else has a null Else.
			Assert.Empty(ifStatement.Else);
			Assert.Null(((LuaIfStatement)Parse("if a then end").Statements[0]).Else);
			// without the option a call statement is kept as its text
			Assert.IsType<LuaSnippetStatement>(new LuaTreeParser().ParseChunk(LuaParser.ParseText(new StringReader("f(1)"))).Statements[0]);
			Assert.Equal("a.b[\"c\"] + -2", ParseExpression("(a.b['c']) + -2").ToString());
			Assert.Throws<LuaSyntaxException>(() => ParseExpression("a, b"));
		}

		[Theory]
		[InlineData("x = 1\nx = = 2", 2, 4, "unexpected symbol near '='")]
		[InlineData("if a then\n  f()\nx = 'abc", 3, 4, "unfinished string")]
		[InlineData("function f()\n  return 1\n  x = 2\nend", 3, 2, "'end' expected near 'x'")]
		[InlineData("while true do\n  f()\n", 3, 0, "'end' expected (to close 'while' at line 1) near '<eof>'")]
		[InlineData("f\n(g)()", 2, 0, "ambiguous syntax (function call x new statement) near '('")]
		[InlineData("a.b + 1", 1, 4, "syntax error near '+'")]
		public void SyntaxErrorReportsLineAndColumn(string code, int line, int column, string description)
		{
			var error = Assert.Throws<LuaSyntaxException>(() => LuaParser.ParseText(new StringReader(code)));
			Assert.Equal(line, error.Line);
			Assert.Equal(column, error.CharPositionInLine);
			Assert.Equal(description, error.Description);
			// The message shows the column plus 1: column 4 of "x = = 2" prints as column 5.
			Assert.Equal(string.Format("line {0}, column {1}: {2}", line, column + 1, description), error.Message);
		}

		public enum Activity { None, TourGuide }

		/// <summary>
		/// Lua assignments to these names set the CLR properties. Any other field becomes a dynamic
		/// field of the table.
		/// </summary>
		public class Zone : LuaHybridCliTable
		{
			public Activity Activity { get; set; }
			public int Count { get; set; }
			public ILuaContext Points { get; set; }
			public ILuaFunction OnEnter { get; set; }
		}

		[Fact]
		public void EvaluateTablesAssignmentsAndFunctions()
		{
			var globals = new LuaDictionaryContext(null, null);
			var wherigo = new LuaDictionaryContext(null, null);
			globals.SetValue("Wherigo", wherigo);
			wherigo.SetValue("Zone", new LuaClrFunction(args => new Zone { GlobalContext = globals }));
			wherigo.SetValue("ZonePoint", new LuaClrFunction(args => args[0] + "/" + args[1]));
			object[] result = Parse(string.Join("\n",
				"z = Wherigo.Zone()",
				"z.Activity = \"tourguide\"",
				"z.Count = 2 * 3",
				"z.Points = { Wherigo.ZonePoint(1, -2), Wherigo.ZonePoint(3, 4), }",
				"z.Callbacks = {}",
				"z.Callbacks.CB1 = function(action) if action == nil then return end end",
				"function z:OnEnter() local n = self.Count return n end",
				"function z:OnTake(target) end",
				"local hidden = 1",
				"t, u = { a = 1, 'p', [10] = true }, hidden + z:OnEnter()",
				"return z")).Execute(globals);
			var zone = (Zone)globals.GetValue("z");
			Assert.Same(zone, result.Single());
			// A string assigned to an enum property matches without regard to case: "tourguide"
			// gives TourGuide.
			Assert.Equal(Activity.TourGuide, zone.Activity);
			Assert.Equal(6, zone.Count);
			// Array keys are doubles, and the trailing comma adds no element.
			Assert.Equal(new object[] { 1.0, 2.0 }, zone.Points.Select(f => f.Key));
			Assert.Equal(new object[] { "1/-2", "3/4" }, zone.Points.Select(f => f.Value));
			Assert.IsType<LuaFunction>(zone.OnEnter);
			// fields without a CLR property are dynamic fields, in order
			Assert.Equal(new object[] { "Callbacks", "OnTake" }, zone.Select(f => f.Key));
			var table = (LuaDictionaryContext)globals.GetValue("t");
			Assert.Equal(new object[] { "a", 1.0, 10.0 }, table.Select(f => f.Key));
			// u is hidden + z:OnEnter(), that is 1 + 6 = 7. hidden is local, so it never reaches
			// the globals.
			Assert.Equal(7.0, globals.GetValue("u"));
			Assert.Null(globals.GetValue("hidden"));
			// Static evaluation resolves stored functions without running code; what cannot be resolved is nil
			var callback = (LuaFunction)ParseExpression("z.Callbacks.CB1").Eval(LuaEvalOptions.Static, globals);
			Assert.IsType<LuaIfStatement>(callback.Statements[0]);
			Assert.Null(ParseExpression("z.Callbacks.CB2.x").Eval(LuaEvalOptions.Static, globals));
			// Static evaluation never calls a function, so a call gives nil; plain evaluation
			// returns the int Count as the double 6.0.
			Assert.Null(ParseExpression("z:OnEnter()").Eval(LuaEvalOptions.Static, globals));
			Assert.Equal(6.0, ParseExpression("z:OnEnter()").Eval(LuaEvalOptions.None, globals));
			// the until condition sees the body's locals; fractions print as tostring does (14 digits)
			Assert.Equal(3.0, Parse("local i = 0 repeat local n = i + 1 i = n until n >= 3 return i").Execute(globals).Single());
			// 0.1 + 0.2 is 0.30000000000000004, and 14 significant digits round it to "0.3".
			Assert.Equal("0.3", Parse("return 0.1 + 0.2 .. ''").Execute(globals).Single());
			// a field cleared while the table is traversed is skipped
			foreach (LuaField field in table)
				table.SetValue(10.0, null);
			Assert.Equal(new object[] { "a", 1.0 }, table.Select(f => f.Key));
			// runtime errors carry the position of the failing statement
			var error = Assert.Throws<LuaRuntimeException>(() => Parse("a = 1\nz.Activity = 'Nowhere'").Execute(globals));
			Assert.Equal(2, error.Line);
			error = Assert.Throws<LuaRuntimeException>(() => Parse("\n\n  missing.x = 1").Execute(globals));
			// Column 2 is the two leading spaces counted from 0.
			Assert.Equal(new[] { 3, 2 }, new[] { error.Line, error.CharPositionInLine });
		}
	}
}
