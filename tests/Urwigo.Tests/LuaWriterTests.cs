/*
 * Checks the Lua DOM's text output by comparing each node's ToString with the exact Lua source
 * expected, and runs one written chunk under MoonSharp to show the text parses and evaluates to
 * the values the tree describes. The helpers build trees tersely, and Text turns
 * Environment.NewLine into \n so the expected strings hold on any platform. The cases cover
 * parentheses chosen by precedence and associativity, number and string literals, long brackets,
 * tab-indented statement layout, if/elseif chains built by LuaIfBuilder, and replacement through
 * the lists that containers hand out.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using LorroRex.LuaParser.Dom;
using MoonSharp.Interpreter;
using Xunit;
using Op = LorroRex.LuaParser.Dom.LuaBinaryOperator;

namespace Urwigo.Tests
{
	public class LuaWriterTests
	{
		private static LuaName N(string name) { return new LuaName(name); }
		private static LuaValueExpression V(object value) { return new LuaValueExpression(value); }
		private static LuaBinaryExpression B(LuaExpression l, Op op, LuaExpression r) { return new LuaBinaryExpression(l, op, r); }
		private static LuaUnaryExpression Neg(LuaExpression e) { return new LuaUnaryExpression(LuaUnaryOperator.Negate, e); }
		private static LuaMemberExpression M(LuaExpression e, string name) { return new LuaMemberExpression(e, name); }
		private static string Text(object node) { return node.ToString().Replace(Environment.NewLine, "\n"); }

		/// <summary>
		/// Each pair is a tree and the exact text ToString must give. Parentheses are expected only
		/// where Lua would read the text as another tree. Concatenation and ^ group to the right,
		/// so a left-nested .. keeps them while a right-nested ^ drops them. Unary minus binds
		/// looser than ^, so (-2) ^ 2 protects the negative literal while Neg of x ^ 2 needs none.
		/// - - -1 keeps its spaces so no -- comment starts. Lua has no NaN literal, hence (0/0),
		/// and 2.0 is written as 2.
		/// </summary>
		public static TheoryData<LuaExpression, string> Expressions = new TheoryData<LuaExpression, string>
		{
			{ M(N("Wherigo"), "MessageBox"), "Wherigo.MessageBox" },
			{ new LuaFunctionCallExpression(N("obj"), "MoveTo", N("zone"), V(2)), "obj:MoveTo(zone, 2)" },
			{ new LuaFunctionCallExpression(N("f"), null, V(null), V(true), V(0.5)), "f(nil, true, 0.5)" },
			{ new LuaIndexExpression(new LuaIndexExpression(N("_G"), N("a")), V("b")), "_G[a][\"b\"]" },
			{ new LuaTableConstructorExpression(new LuaFieldObject(N("Text"), V("x")), new LuaFieldObject(V(0), V(1)), new LuaFieldObject(null, N("p"))), "{Text = \"x\", [0] = 1, p}" },
			// prefixes that are no prefix expressions get parentheses
			{ new LuaFunctionCallExpression(V("abc"), "upper"), "(\"abc\"):upper()" },
			{ M(new LuaTableConstructorExpression(), "x"), "({}).x" },
			{ new LuaFunctionCallExpression(new LuaSnippetExpression("Wherigo.ZonePoint"), null, V(1)), "Wherigo.ZonePoint(1)" },
			{ B(new LuaSnippetExpression("a or b"), Op.Concatenate, V("x")), "(a or b) .. \"x\"" },
			// numbers
			{ V(47.66877), "47.66877" },
			{ V(2.0), "2" },
			{ V(1e21), "1E+21" },
			{ V(double.NaN), "(0/0)" },
			// precedence and associativity
			{ B(B(N("a"), Op.Add, N("b")), Op.Multiply, N("c")), "(a + b) * c" },
			{ B(N("a"), Op.Add, B(N("b"), Op.Multiply, N("c"))), "a + b * c" },
			{ B(B(N("a"), Op.Subtract, N("b")), Op.Subtract, N("c")), "a - b - c" },
			{ B(N("a"), Op.Subtract, B(N("b"), Op.Subtract, N("c"))), "a - (b - c)" },
			{ B(B(N("a"), Op.Concatenate, N("b")), Op.Concatenate, N("c")), "(a .. b) .. c" },
			{ B(N("a"), Op.Exponentiate, B(N("b"), Op.Power, N("c"))), "a ^ b ^ c" },
			{ B(V(-2), Op.Power, V(2)), "(-2) ^ 2" },
			{ Neg(B(N("x"), Op.Power, V(2))), "-x ^ 2" },
			{ Neg(Neg(V(-1))), "- - -1" },
			{ new LuaUnaryExpression(LuaUnaryOperator.Not, B(N("a"), Op.Equals, N("b"))), "not (a == b)" },
			{ B(B(N("a"), Op.BoolOr, N("b")), Op.And, new LuaUnaryExpression(LuaUnaryOperator.Length, N("t"))), "(a or b) and #t" },
			{ B(N("a"), Op.LesserOrEqual, N("b")), "a <= b" },
		};

		[Theory]
		[MemberData(nameof(Expressions))]
		public void ExpressionText(LuaExpression expression, string expected)
		{
			Assert.Equal(expected, Text(expression));
		}

		[Fact]
		public void StringEscapesAndLongBrackets()
		{
			// Quote, backslash, LF and CR get backslash escapes, and other control bytes become
			// three-digit decimal escapes. \x00 followed by the digit 7 comes out as \000 then 7,
			// because Lua reads up to three digits and \07 would be one character. DEL becomes
			// \127 while é stays literal.
			Assert.Equal("\"a\\\"b\\\\c\\nd\\re\\001\\0007\\127é\"", Text(V("a\"b\\c\nd\re\x01\x00" + "7\x7fé")));
			// ForceLongString writes the value in long brackets at the lowest level whose closer
			// does not occur in the text: x]]y contains ]], so level 1, [=[ ... ]=], is used.
			LuaValueExpression l = new LuaValueExpression() { Value = "x]]y", ForceLongString = true };
			Assert.Equal("[=[x]]y]=]", Text(l));
			// Level 0 also fails when the text ends with ]: [[ + [[a] + ]] would close at the
			// first ]] after a and leave a stray ].
			l.Value = "[[a]";
			Assert.Equal("[=[[[a]]=]", Text(l));
			// Lua drops a newline that directly follows an opening long bracket, so a leading
			// newline is written twice to keep it in the value.
			l.Value = "\nb";
			Assert.Equal("[[\n\nb]]", Text(l));
			// Multiline comments pick their bracket level the same way, and a]]b forces level 1.
			Assert.Equal("--[=[a]]b]=]", Text(new LuaMultilineComment() { Text = "a]]b" }));
		}

		[Fact]
		public void StatementsText()
		{
			// With both Path and Method set, the name is written as objZone:OnEnter, and each body
			// statement is indented by one tab.
			LuaFunctionStatement method = new LuaFunctionStatement() { Method = "OnEnter" };
			method.Path.Add("objZone");
			method.Parameters.Add("input");
			method.Statements.Add(new LuaAssignmentStatement(true, N("r"), new LuaFunctionCallExpression(M(N("math"), "random"), null)));
			// Lua allows return only as the last statement of a block, so it is written as do
			// return r end and the statements after it still parse.
			method.Statements.Add(new LuaReturnStatement(N("r")));
			method.Statements.Add(new LuaAssignmentStatement(N("x"), V(1)));
			// The snippet is written verbatim; only its first line gets the tab, so the content of
			// its [[ ]] string is unchanged.
			method.Statements.Add(new LuaSnippetStatement("y = [[\nline]]"));
			Assert.Equal("function objZone:OnEnter(input)\n\tlocal r = math.random()\n\tdo return r end\n\tx = 1\n\ty = [[\nline]]\nend", Text(method));

			LuaFunctionStatement plain = new LuaFunctionStatement();
			// Strings convert implicitly to LuaName here. Without a Method the Path parts are
			// joined by dots, and an empty body puts end directly on the next line.
			plain.Path.AddRange(new LuaName[] { "_Urwigo", "OnZoneEnter" });
			Assert.Equal("function _Urwigo.OnZoneEnter()\nend", Text(plain));

			LuaGenericForStatement loop = new LuaGenericForStatement();
			loop.Names.Add("k");
			loop.Names.Add("v");
			loop.Expressions.Add(new LuaFunctionCallExpression(N("pairs"), null, N("t")));
			loop.Statements.Add(new LuaAssignmentStatement(M(N("v"), "Visible"), V(false)));
			Assert.Equal("for k, v in pairs(t) do\n\tv.Visible = false\nend", Text(loop));

			// Top-level statements get no indentation and each ends with a line break. The empty
			// snippet yields an empty line.
			LuaChunk chunk = new LuaChunk();
			chunk.Statements.Add(new LuaLineComment(" Media --"));
			chunk.Statements.Add(new LuaSnippetStatement());
			chunk.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(N("require"), null, V("Wherigo"))));
			// Text starting with ( after require("Wherigo") would be read by Lua as
			// require("Wherigo")("s"), a call on the previous result.
			chunk.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(V("s"), "upper")));
			// a statement beginning with ( gets a ; unless no statement precedes it
			Assert.Equal("-- Media --\n\nrequire(\"Wherigo\")\n;(\"s\"):upper()\n", Text(chunk));
			// With the require call removed, only the comment and the empty snippet precede the
			// call, and the expected text has no ;, so neither of them counts as a preceding
			// statement.
			chunk.Statements.RemoveAt(2);
			Assert.Equal("-- Media --\n\n(\"s\"):upper()\n", Text(chunk));
		}

		[Fact]
		public void IfStatementsAndBuilder()
		{
			// The builder fills the statement it was given with the first condition and appends
			// each later one as an elseif. Add returns the branch whose Statements take the body,
			// and MakeLastElse turns the last branch, v <= 3, into the else.
			LuaIfStatement first = new LuaIfStatement();
			LuaIfBuilder builder = new LuaIfBuilder(first);
			for(int i = 1; i <= 3; i++)
				builder.Add(B(N("v"), Op.LessEqual, V(i))).Statements.Add(new LuaAssignmentStatement(N("x"), V(i)));
			builder.MakeLastElse();
			Assert.Equal("if v <= 1 then\n\tx = 1\nelseif v <= 2 then\n\tx = 2\nelse\n\tx = 3\nend", Text(first));

			// a branch without condition is the else; what follows it is unreachable
			LuaIfStatement s = new LuaIfStatement() { Condition = N("a") };
			s.ElseIfs.Add(new LuaIfStatement());
			s.ElseIfs.Add(new LuaIfStatement() { Condition = N("b") });
			Assert.Equal("if a then\nelse\nend", Text(s));

			// With a single branch there is nothing for an else to follow, so the expected text
			// keeps the if with true as its condition and does not write c.
			LuaIfStatement single = new LuaIfStatement();
			LuaIfBuilder singleBuilder = new LuaIfBuilder(single);
			singleBuilder.Add(N("c"));
			singleBuilder.MakeLastElse();
			Assert.Equal("if true then\nend", Text(single));
		}

		[Fact]
		public void NestedExpressionListsWriteThrough()
		{
			// require("m").f() as a statement: replace the require call in place, as the user code processor does
			LuaChunk chunk = new LuaChunk();
			// The require call is the prefix of a member expression that is itself called, so it
			// sits two expression lists deep.
			chunk.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(M(new LuaFunctionCallExpression(N("require"), null, V("m")), "f"), null)));
			// Else is a list set by hand, and a second require call sits inside a table field
			// within that branch.
			LuaIfStatement branch = new LuaIfStatement() { Condition = N("c"), Else = new LuaCollection<LuaStatement>() };
			branch.Else.Add(new LuaAssignmentStatement(N("t"), new LuaTableConstructorExpression(new LuaFieldObject(N("k"), new LuaFunctionCallExpression(N("require"), null, V("m"))))));
			chunk.Statements.Add(branch);
			// The expected text shows both replacements only if the lists from GetNestedStatements
			// and GetNestedExpressions are the nodes' own storage and not copies.
			Replace(chunk.Statements);
			Assert.Equal("_Urwigo.InlineRequire(0).f()\nif c then\nelse\n\tt = {k = _Urwigo.InlineRequire(0)}\nend\n", Text(chunk));
		}

		/// <summary>
		/// Walks a list depth first. It first recurses into every nested statement and expression
		/// list of list[i], then replaces list[i] with _Urwigo.InlineRequire(0) if it is a call
		/// whose prefix is the bare name require. The replacement itself is not visited, and a call
		/// with any other prefix, such as a member expression, is left alone.
		/// </summary>
		private static void Replace(IList list)
		{
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] is ILuaStatementsContainer s)
					foreach(IList l in s.GetNestedStatements())
						Replace(l);
				if(list[i] is ILuaExpressionsContainer e)
					foreach(IList l in e.GetNestedExpressions())
						Replace(l);
				if(list[i] is LuaFunctionCallExpression call && call.Expression is LuaName name && name.Name == "require")
					list[i] = new LuaFunctionCallExpression(M(N("_Urwigo"), "InlineRequire"), null, V(0));
			}
		}

		[Fact]
		public void WrittenChunkRunsUnderNonEnglishCulture()
		{
			// cs-CZ uses a comma as decimal separator, so culture-dependent number formatting
			// would break the written Lua. The culture is restored in finally whether or not an
			// assertion fails.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("cs-CZ");
			try
			{
				// Repeats the escape cases of the string test, this time with \x00 followed by the
				// digit 9.
				string tricky = "q\"b\\s\nr\rc\x01\x00" + "9\x7fé";
				// t:f(10, 4) binds self = t, a = 10 and b = 4, and returns (10 - 4) - (10 - 4) =
				// 0, which is stored as r. The right operand must keep its parentheses, because a
				// - b - a - b would give -8.
				LuaFunctionExpression get = new LuaFunctionExpression(new LuaReturnStatement(B(B(N("a"), Op.Subtract, N("b")), Op.Subtract, B(N("a"), Op.Subtract, N("b")))));
				get.Parameters.Add("self");
				get.Parameters.Add("a");
				get.Parameters.Add("b");
				LuaTableConstructorExpression t = new LuaTableConstructorExpression();
				t.Fields.Add(N("s"), V(tricky));
				// The value contains both ]] and ]=], so the closers of levels 0 and 1 occur,
				// level 2 is needed, and the leading newline must be doubled.
				t.Fields.Add(N("l"), new LuaValueExpression() { Value = "\n[[x]]=]", ForceLongString = true });
				t.Fields.Add(N("n"), V(47.66877));
				// (2 - 3) - 4 ^ (3 ^ 2) = -1 - 4 ^ 9 = -262145. The right-nested ^, written
				// without parentheses, must still be read as 4 ^ 9.
				t.Fields.Add(V(1), B(B(V(2), Op.Subtract, V(3)), Op.Subtract, B(V(4), Op.Power, B(V(3), Op.Power, V(2)))));
				// ("a" .. 15) .. (1 + 2) gives a153, and the left-nested concatenation must keep
				// its parentheses.
				t.Fields.Add(N("c"), B(B(V("a"), Op.Concatenate, V(15)), Op.Concatenate, B(V(1), Op.Add, V(2))));
				// -((-(-2)) ^ 2) = -(2 ^ 2) = -4.
				t.Fields.Add(N("neg"), Neg(B(Neg(V(-2)), Op.Power, V(2))));
				t.Fields.Add(N("f"), get);
				LuaChunk chunk = new LuaChunk();
				chunk.Statements.Add(new LuaAssignmentStatement(true, N("t"), t));
				chunk.Statements.Add(new LuaAssignmentStatement(M(N("t"), "r"), new LuaFunctionCallExpression(N("t"), "f", V(10), V(4))));
				chunk.Statements.Add(new LuaReturnStatement(N("t")));

				StringWriter sw = new StringWriter();
				chunk.Write(new LuaWriter(sw));
				// Checked on the raw text, because 47,66877 in a table constructor would still
				// parse, as n = 47 plus a positional 66877.
				Assert.Contains("47.66877", sw.ToString());
				// The chunk returns t, and its fields are read back from the MoonSharp table.
				Table r = Script.RunString(sw.ToString()).Table;
				Assert.Equal(tricky, r.Get("s").String);
				Assert.Equal("\n[[x]]=]", r.Get("l").String);
				Assert.Equal(47.66877, r.Get("n").Number);
				Assert.Equal(-1 - 4 * 4 * 4 * 4 * 4 * 4 * 4 * 4 * 4.0, r.Get(1).Number);
				Assert.Equal("a153", r.Get("c").String);
				Assert.Equal(-4.0, r.Get("neg").Number);
				Assert.Equal(0.0, r.Get("r").Number);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
