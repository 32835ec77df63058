/*
 * Runs Lua syntax trees by walking them. Run executes a block in a fresh scope; each statement
 * returns a Flow value, and Break or Return passes up through the nested Execute calls until a
 * loop absorbs the Break or Run is reached. A return statement stores its values in the shared
 * m_returned field, which Run reads once execution ends. Expressions evaluate to arrays of values
 * so that calls and `...` can yield several; Evaluate keeps the first value, or nil when there is
 * none. In Static mode calls are skipped and EvaluateSafe turns errors into null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser.Exceptions;
using LorroRex.LuaParser.Grammar;

namespace LorroRex.LuaParser.Interpreter
{
	/// <summary>
	/// Executes DOM statements and evaluates DOM expressions. Scopes are <see cref="LuaDictionaryContext"/>s chained
	/// by their parent; the context at the root of the chain holds the globals.
	/// </summary>
	internal sealed class LuaInterpreter
	{
		/// <summary>Name of the vararg parameter and expression.</summary>
		internal const string Vararg = "...";

		/// <summary>
		/// How a statement ended: Normal continues the block, Break is absorbed by the nearest
		/// loop, and Return unwinds all the way to Run.
		/// </summary>
		private enum Flow { Normal, Break, Return }

		/// <summary>
		/// Shared empty result, used for calls that return nothing, an absent vararg and skipped
		/// calls in Static mode.
		/// </summary>
		private static readonly object[] s_none = new object[0];

		/// <summary>Owner of an assignment target that is a variable, not a field.</summary>
		private static readonly object s_variable = new object();

		private readonly LuaEvalOptions m_options;
		/// <summary>
		/// Values of the last executed return statement; the return case writes this field and Run
		/// reads it.
		/// </summary>
		private object[] m_returned = s_none;

		public LuaInterpreter(LuaEvalOptions options)
		{
			m_options = options;
		}

		private bool IsStatic
		{
			get { return (m_options & LuaEvalOptions.Static) != 0; }
		}

		#region Statements

		/// <summary>
		/// Runs statements in a new block scope under <paramref name="scope"/>; returns the values of a <c>return</c>.
		/// </summary>
		public object[] Run(IEnumerable<LuaStatement> statements, ILuaContext scope)
		{
			Execute(statements, scope);
			return m_returned;
		}

		private Flow Execute(IEnumerable<LuaStatement> statements, ILuaContext parent, bool newScope = true)
		{
			// With newScope false the caller supplies a scope it built itself, and it must be a
			// LuaDictionaryContext; the repeat loop relies on this.
			var scope = newScope ? new LuaDictionaryContext(parent, null) : (LuaDictionaryContext)parent;
			foreach (LuaStatement statement in statements)
			{
				Flow flow;
				try
				{
					// Any exception other than a LuaException that already has a line is rethrown
					// as a LuaRuntimeException with this statement's position. Nested blocks
					// therefore report the innermost statement, and outer blocks pass that error
					// on unchanged.
					flow = Execute(statement, scope);
				}
				catch (Exception e) when (!(e is LuaException) || ((LuaException)e).Line == 0)
				{
					// Reflection calls, such as property access on CLR-backed tables, wrap the
					// real error in TargetInvocationException, so the inner message is the useful
					// one.
					if (e is TargetInvocationException && e.InnerException != null)
						e = e.InnerException;
					LuaNode node = statement.Node;
					string message = e is LuaException ? ((LuaException)e).Description : e.Message;
					throw new LuaRuntimeException(node != null ? node.Line : 0, node != null ? node.CharPositionInLine : 0, message);
				}
				// The first Break or Return skips the rest of the block.
				if (flow != Flow.Normal)
					return flow;
			}
			return Flow.Normal;
		}

		private Flow Execute(LuaStatement statement, LuaDictionaryContext scope)
		{
			if (statement is LuaComment)
				return Flow.Normal;
			var expressionStatement = statement as LuaExpressionStatement;
			if (expressionStatement != null)
			{
				EvaluateMulti(expressionStatement.Expression, scope);
				return Flow.Normal;
			}
			var assignment = statement as LuaAssignmentStatement;
			if (assignment != null)
			{
				// The right-hand side is evaluated before any target, and only its last expression
				// expands. For `local a, b, c = f()` with f returning 1 and 2, c becomes nil.
				// Extra values are dropped.
				object[] values = EvaluateList(assignment.Expressions, scope);
				if (assignment.IsLocal)
				{
					// SetLocal declares the name in this block's scope, shadowing any outer
					// variable of the same name.
					for (int i = 0; i < assignment.Variables.Count; i++)
						scope.SetLocal(((LuaName)assignment.Variables[i]).Name, i < values.Length ? values[i] : null);
					return Flow.Normal;
				}
				// Lua evaluates the targets' prefixes and keys before assigning.
				var targets = new List<KeyValuePair<object, object>>();
				foreach (LuaExpression variable in assignment.Variables)
					targets.Add(EvaluateTarget(variable, scope));
				for (int i = 0; i < targets.Count; i++)
					Assign(targets[i], i < values.Length ? values[i] : null, scope);
				return Flow.Normal;
			}
			var functionStatement = statement as LuaFunctionStatement;
			if (functionStatement != null)
			{
				// Method syntax `function a:m()` gets an implicit first parameter named self,
				// matching the owner that method calls pass first.
				var parameters = new List<LuaName>();
				if (functionStatement.Method != null)
					parameters.Add(new LuaName("self"));
				parameters.AddRange(functionStatement.Parameters);
				var function = new LuaFunction(parameters, functionStatement.Statements, scope);
				LuaCollection<LuaName> path = functionStatement.Path;
				// A plain `function f()` is assigned like `f = ...`, so it updates a visible local
				// f or else sets the global.
				if (functionStatement.Method == null && path.Count == 1)
					Assign(new KeyValuePair<object, object>(s_variable, path[0].Name), function, scope);
				else
				{
					object owner = scope.GetValue(path[0].Name);
					// For path [a, b, c] without a method, the loop stops before the last name, so
					// the owner is a.b and the key is c. For `function a.b:m()` it walks the whole
					// path to a.b and the key is m.
					for (int i = 1; i < path.Count - (functionStatement.Method == null ? 1 : 0); i++)
						owner = Index(owner, path[i].Name);
					SetIndex(owner, functionStatement.Method != null ? functionStatement.Method.Name : path[path.Count - 1].Name, function);
				}
				return Flow.Normal;
			}
			var localFunction = statement as LuaLocalFunctionStatement;
			if (localFunction != null)
			{
				// The name is declared in this scope first, so references to it inside the body,
				// which captures this scope, resolve to the local and not to a global.
				scope.SetLocal(localFunction.Name.Name, null);
				scope.SetLocal(localFunction.Name.Name, new LuaFunction(localFunction.Parameters, localFunction.Statements, scope));
				return Flow.Normal;
			}
			var ifStatement = statement as LuaIfStatement;
			if (ifStatement != null)
			{
				if (LuaOperations.IsTrue(Evaluate(ifStatement.Condition, scope)))
					return Execute(ifStatement.Statements, scope);
				foreach (LuaIfStatement elseIf in ifStatement.ElseIfs)
					if (elseIf.Condition == null || LuaOperations.IsTrue(Evaluate(elseIf.Condition, scope)))
						return Execute(elseIf.Statements, scope);
				return ifStatement.Else != null ? Execute(ifStatement.Else, scope) : Flow.Normal;
			}
			var whileStatement = statement as LuaWhileStatement;
			if (whileStatement != null)
			{
				while (LuaOperations.IsTrue(Evaluate(whileStatement.Condition, scope)))
				{
					// Each iteration runs the body in a new block scope, so locals do not survive
					// from one pass to the next.
					Flow flow = Execute(whileStatement.Statements, scope);
					if (flow != Flow.Normal)
						return flow == Flow.Break ? Flow.Normal : flow;
				}
				return Flow.Normal;
			}
			var repeatStatement = statement as LuaRepeatStatement;
			if (repeatStatement != null)
			{
				while (true)
				{
					// The condition sees the locals of the body.
					var body = new LuaDictionaryContext(scope, null);
					// newScope false makes the body's locals land in `body` itself; a nested scope
					// would be discarded before the condition is evaluated.
					Flow flow = Execute(repeatStatement.Statements, body, false);
					if (flow != Flow.Normal)
						return flow == Flow.Break ? Flow.Normal : flow;
					if (LuaOperations.IsTrue(Evaluate(repeatStatement.Condition, body)))
						return Flow.Normal;
				}
			}
			var numericFor = statement as LuaNumericForStatement;
			if (numericFor != null)
			{
				// Start, limit and step are evaluated once, and the sign of the step picks the
				// comparison. For example, `for i = 10, 1, -3` runs with 10, 7, 4 and 1.
				double start = ToNumber(Evaluate(numericFor.Expressions[0], scope), "'for' initial value");
				double limit = ToNumber(Evaluate(numericFor.Expressions[1], scope), "'for' limit");
				double step = numericFor.Expressions.Count > 2 ? ToNumber(Evaluate(numericFor.Expressions[2], scope), "'for' step") : 1;
				for (double i = start; step > 0 ? i <= limit : i >= limit; i += step)
				{
					// A new scope per iteration holds the loop variable. Assigning to it in the
					// body does not change the counter, and closures capture each value
					// separately.
					var body = new LuaDictionaryContext(scope, null);
					body.SetLocal(numericFor.Name.Name, i);
					Flow flow = Execute(numericFor.Statements, body);
					if (flow != Flow.Normal)
						return flow == Flow.Break ? Flow.Normal : flow;
				}
				return Flow.Normal;
			}
			var genericFor = statement as LuaGenericForStatement;
			if (genericFor != null)
			{
				// The expression list gives the iterator, the state and the first control value;
				// missing ones are nil.
				object[] init = EvaluateList(genericFor.Expressions, scope);
				object iterator = init.Length > 0 ? init[0] : null, state = init.Length > 1 ? init[1] : null, control = init.Length > 2 ? init[2] : null;
				while (true)
				{
					// Each round calls iterator(state, control). The loop ends when no values or a
					// nil first value come back, and otherwise the first value becomes the next
					// control.
					object[] values = Call(iterator, new[] { state, control });
					if (values.Length == 0 || values[0] == null)
						return Flow.Normal;
					control = values[0];
					var body = new LuaDictionaryContext(scope, null);
					for (int i = 0; i < genericFor.Names.Count; i++)
						body.SetLocal(genericFor.Names[i].Name, i < values.Length ? values[i] : null);
					Flow flow = Execute(genericFor.Statements, body);
					if (flow != Flow.Normal)
						return flow == Flow.Break ? Flow.Normal : flow;
				}
			}
			var doStatement = statement as LuaDoStatement;
			if (doStatement != null)
				return Execute(doStatement.Statements, scope);
			var returnStatement = statement as LuaReturnStatement;
			if (returnStatement != null)
			{
				// The values stay in m_returned while Flow.Return unwinds the enclosing blocks.
				m_returned = EvaluateList(returnStatement.Expressions, scope);
				return Flow.Return;
			}
			if (statement is LuaBreakStatement)
				return Flow.Break;
			var snippet = statement as LuaSnippetStatement;
			if (snippet != null)
			{
				if (string.IsNullOrWhiteSpace(snippet.Code))
					return Flow.Normal;
				// Snippet source is parsed at run time and executed as a block nested in the
				// current scope.
				return Execute(Parse(snippet.Code).Statements, scope);
			}
			throw new NotSupportedException("Statement not supported: " + statement.GetType().Name);
		}

		private static LuaChunk Parse(string code)
		{
			using (var reader = new StringReader(code))
				return new LuaTreeParser { Options = LuaGrammarParserOptions.RecognizeExpressionStatements }.ParseChunk(LuaParser.Grammar.LuaParser.ParseText(reader));
		}

		/// <summary>Returns (table, key) for a field target or (s_variable, name) for a variable.</summary>
		private KeyValuePair<object, object> EvaluateTarget(LuaExpression variable, ILuaContext scope)
		{
			var name = variable as LuaName;
			if (name != null)
				return new KeyValuePair<object, object>(s_variable, name.Name);
			var member = variable as LuaMemberExpression;
			if (member != null)
				return new KeyValuePair<object, object>(Evaluate(member.Expression, scope), member.Name.Name);
			var index = variable as LuaIndexExpression;
			if (index != null)
				return new KeyValuePair<object, object>(Evaluate(index.Expression, scope), Evaluate(index.Key, scope));
			throw new InvalidOperationException("cannot assign to " + variable);
		}

		private void Assign(KeyValuePair<object, object> target, object value, ILuaContext scope)
		{
			if (target.Key != s_variable)
			{
				SetIndex(target.Key, target.Value, value);
				return;
			}
			// A variable: the innermost scope that declares it, else the global context at the root.
			ILuaContext context = scope;
			var dictionary = context as LuaDictionaryContext;
			// The walk stops at the root dictionary, which has no parent, or at any context that
			// is not a LuaDictionaryContext. A name that no inner scope declares is therefore set
			// on that context as a global. For example, `x = 1` updates a local x declared in an
			// enclosing function scope, and otherwise sets the root's x.
			while (dictionary != null && dictionary.Parent != null)
			{
				if (dictionary.ContainsKey(target.Value))
				{
					dictionary.SetLocal((string)target.Value, value);
					return;
				}
				context = dictionary.Parent;
				dictionary = context as LuaDictionaryContext;
			}
			context.SetValue(target.Value, value);
		}

		#endregion

		#region Expressions

		/// <summary>
		/// Evaluates an expression to one value; in <see cref="LuaEvalOptions.Static"/> mode errors give null.
		/// </summary>
		public object EvaluateSafe(LuaExpression expression, ILuaContext scope)
		{
			if (!IsStatic)
				return Evaluate(expression, scope);
			try
			{
				return Evaluate(expression, scope);
			}
			catch (Exception)
			{
				// unresolvable without running code
				return null;
			}
		}

		private object Evaluate(LuaExpression expression, ILuaContext scope)
		{
			// Truncates multiple values to the first; an empty result gives nil.
			object[] values = EvaluateMulti(expression, scope);
			return values.Length > 0 ? values[0] : null;
		}

		/// <summary>Evaluates a list; the last expression gives all its values (calls, <c>...</c>).</summary>
		private object[] EvaluateList(IList<LuaExpression> expressions, ILuaContext scope)
		{
			var values = new List<object>();
			for (int i = 0; i < expressions.Count; i++)
			{
				// Only the last expression expands. With f returning 2 and 3, `1, f()` gives [1,
				// 2, 3], while `f(), 1` gives [2, 1].
				if (i == expressions.Count - 1)
					values.AddRange(EvaluateMulti(expressions[i], scope));
				else
					values.Add(Evaluate(expressions[i], scope));
			}
			return values.ToArray();
		}

		private object[] EvaluateMulti(LuaExpression expression, ILuaContext scope)
		{
			var call = expression as LuaFunctionCallExpression;
			if (call != null)
			{
				// In Static mode no call is made; the call yields no values, which reads as nil in
				// a single-value position.
				if (IsStatic)
					return s_none;
				object function;
				var args = new List<object>();
				if (call.Method != null)
				{
					// For `o:m(x)` the owner is evaluated once, then used both to look up m and as
					// the first argument.
					object owner = Evaluate(call.Expression, scope);
					function = Index(owner, call.Method.Name);
					args.Add(owner);
				}
				else
					function = Evaluate(call.Expression, scope);
				args.AddRange(EvaluateList(call.Args, scope));
				return Call(function, args.ToArray(), call);
			}
			var name = expression as LuaName;
			if (name != null && name.Name == Vararg)
				return (object[])scope.GetValue(Vararg) ?? s_none;
			return new[] { EvaluateSingle(expression, scope) };
		}

		private object EvaluateSingle(LuaExpression expression, ILuaContext scope)
		{
			if (expression == null)
				return null;
			var value = expression as LuaValueExpression;
			if (value != null)
				return value.Value is string || value.Value is bool || value.Value == null ? value.Value : LuaOperations.ToNumber(value.Value);
			var name = expression as LuaName;
			if (name != null)
				return scope.GetValue(name.Name);
			var member = expression as LuaMemberExpression;
			if (member != null)
				return Index(Evaluate(member.Expression, scope), member.Name.Name);
			var index = expression as LuaIndexExpression;
			if (index != null)
				return Index(Evaluate(index.Expression, scope), Evaluate(index.Key, scope));
			var parenthesized = expression as LuaParenthesizedExpression;
			if (parenthesized != null)
				return Evaluate(parenthesized.Expression, scope);
			var function = expression as LuaFunctionExpression;
			if (function != null)
				return new LuaFunction(function.Parameters, function.Statements, scope);
			var table = expression as LuaTableConstructorExpression;
			if (table != null)
				return EvaluateTable(table, scope);
			var binary = expression as LuaBinaryExpression;
			if (binary != null)
				return EvaluateBinary(binary, scope);
			var unary = expression as LuaUnaryExpression;
			if (unary != null)
			{
				object operand = Evaluate(unary.Expression, scope);
				switch (unary.Operator)
				{
					case LuaUnaryOperator.Not:
						return !LuaOperations.IsTrue(operand);
					case LuaUnaryOperator.Negate:
						return -ToNumber(operand, "arithmetic operand");
					default:
						// Any other unary operator is treated as the length operator.
						return Length(operand);
				}
			}
			var snippet = expression as LuaSnippetExpression;
			if (snippet != null)
			{
				using (var reader = new StringReader(snippet.Code))
					return Evaluate(new LuaTreeParser().ParseExpression(LuaParser.Grammar.LuaParser.ParseExpressionText(reader)), scope);
			}
			throw new NotSupportedException("Expression not supported: " + expression.GetType().Name);
		}

		private LuaDictionaryContext EvaluateTable(LuaTableConstructorExpression table, ILuaContext scope)
		{
			// Positional fields get keys 1, 2, ... as doubles. For `{f(), 5, g()}` with g
			// returning two values, the keys are 1 for f's first value, 2 for 5, and 3 and 4 for
			// g's values.
			var result = new LuaDictionaryContext(null, null);
			double position = 1;
			for (int i = 0; i < table.Fields.Count; i++)
			{
				LuaFieldObject field = table.Fields[i];
				if (field.Key == null)
				{
					object[] values = i == table.Fields.Count - 1 ? EvaluateMulti(field.Value, scope) : new[] { Evaluate(field.Value, scope) };
					foreach (object item in values)
						result.SetValue(position++, item);
					continue;
				}
				var name = field.Key as LuaName;
				// A bare name key such as `{x = 1}` is the string "x", while a bracketed key `[e]`
				// is evaluated.
				object key = name != null ? name.Name : Evaluate(field.Key, scope);
				if (key == null)
					throw new InvalidOperationException("table index is nil");
				result.SetValue(key, Evaluate(field.Value, scope));
			}
			return result;
		}

		private object EvaluateBinary(LuaBinaryExpression binary, ILuaContext scope)
		{
			// and/or evaluate Right only when needed and return an operand rather than a boolean.
			// For example, `nil or 5` gives 5 and `false and f()` gives false without calling f.
			object left = Evaluate(binary.Left, scope);
			switch (binary.Operator)
			{
				case LuaBinaryOperator.And:
					return LuaOperations.IsTrue(left) ? Evaluate(binary.Right, scope) : left;
				case LuaBinaryOperator.Or:
					return LuaOperations.IsTrue(left) ? left : Evaluate(binary.Right, scope);
			}
			object right = Evaluate(binary.Right, scope);
			switch (binary.Operator)
			{
				case LuaBinaryOperator.Concatenate: return LuaOperations.Concatenate(left, right);
				case LuaBinaryOperator.Equal: return LuaOperations.AreEqual(left, right);
				case LuaBinaryOperator.NotEqual: return !LuaOperations.AreEqual(left, right);
				case LuaBinaryOperator.Less: return LuaOperations.IsLess(left, right, false);
				case LuaBinaryOperator.LessOrEqual: return LuaOperations.IsLess(left, right, true);
				// Greater and GreaterOrEqual swap the operands, so `a > b` is computed as `b < a`.
				case LuaBinaryOperator.Greater: return LuaOperations.IsLess(right, left, false);
				case LuaBinaryOperator.GreaterOrEqual: return LuaOperations.IsLess(right, left, true);
				// Every remaining operator goes to the arithmetic routine, which receives the
				// operator's source text.
				default: return LuaOperations.Arithmetic(LuaWriter.GetOperatorText(binary.Operator), left, right);
			}
		}

		#endregion

		#region Values

		private static double ToNumber(object value, string what)
		{
			// Numeric strings also convert here, and `what` names the operand in the error
			// message.
			double? number = LuaOperations.ToNumber(value);
			if (number == null)
				throw new InvalidOperationException(what + " must be a number, not " + LuaOperations.TypeName(value));
			return number.Value;
		}

		private static object Length(object value)
		{
			var s = value as string;
			if (s != null)
				return (double)s.Length;
			var table = value as ILuaContext;
			if (table == null)
				throw new InvalidOperationException("attempt to get length of a " + LuaOperations.TypeName(value) + " value");
			// A table's length counts consecutive keys from 1 up to the first nil. For example, a
			// table with keys 1, 2 and 4 has length 2.
			double n = 0;
			while (table.GetValue(n + 1) != null)
				n++;
			return n;
		}

		private static object Index(object owner, object key)
		{
			// Only tables can be indexed; a string, number or nil owner raises the error, which
			// names the key.
			var table = owner as ILuaContext;
			if (table == null)
				throw new InvalidOperationException(string.Format("attempt to index a {0} value (field '{1}')", LuaOperations.TypeName(owner), key));
			return table.GetValue(key);
		}

		private static void SetIndex(object owner, object key, object value)
		{
			var table = owner as ILuaContext;
			if (table == null)
				throw new InvalidOperationException(string.Format("attempt to index a {0} value (field '{1}')", LuaOperations.TypeName(owner), key));
			table.SetValue(key, value);
		}

		private static object[] Call(object function, object[] args, LuaFunctionCallExpression call = null)
		{
			var callable = function as ILuaFunction;
			if (callable == null)
				throw new InvalidOperationException(string.Format("attempt to call a {0} value{1}", LuaOperations.TypeName(function), call != null ? " (" + call.Expression + ")" : ""));
			// A null result from a callable is read as no values.
			return callable.Call(args) ?? s_none;
		}

		#endregion
	}
}
