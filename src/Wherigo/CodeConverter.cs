/*
 * Translates the statements and expressions of a cartridge's Lua event functions into a tree of
 * builder action objects. The constructor indexes the given objects by identifier. ConvertEvent
 * clears an event's actions and hands the function body to ConvertStatements, which calls
 * ConvertStatement for each statement. ConvertStatement and ConvertExpression recognise specific
 * call, member, operator and name shapes and recurse into operands, arguments and if-branches. Any
 * shape they do not recognise becomes a snippet that holds the Lua source text. Lookups that must
 * succeed throw BuilderImportException with the source line and column of the offending name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser.Interpreter;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Wherigo
{
    class CodeConverter
    {
        /// <summary>
        /// Maps each object's Identifier to the object. It is filled only in the constructor and is
        /// afterwards only read: by the GetObjectSafe helpers, by the name branch of
        /// ConvertExpression and by CreateLuaContext.
        /// </summary>
        private Dictionary<string, WigoObjectBase> m_objects = new Dictionary<string, WigoObjectBase>();
        /// <summary>
        /// Used to statically evaluate MessageBox Callback fields into functions, and as the base
        /// for the context built in CreateLuaContext.
        /// </summary>
        private ILuaContext m_cartridgeContext;

        /// <summary>
        /// All sequences are merged into one map. Dictionary.Add throws on a repeated identifier,
        /// so identifiers must be unique across every sequence passed, not just within one. A null
        /// Identifier also throws.
        /// </summary>
        public CodeConverter(ILuaContext cartridgeContext, params IEnumerable<WigoObjectBase>[] objects)
        {
            m_cartridgeContext = cartridgeContext;
            foreach(var enumerable in objects)
                foreach(var obj in enumerable)
                    m_objects.Add(obj.Identifier, obj);
        }

        /// <summary>
        /// Finds the property that the code exposes under the given name. Only properties carrying
        /// WigoCodePropertyAttribute are considered, and the attribute's Name, when set, replaces
        /// the CLR property name. For example, a property IsActive with attribute Name "Active"
        /// matches "Active" but not "IsActive". The first match wins. The method returns null when
        /// nothing matches, and ConvertExpression then falls back to a snippet.
        /// </summary>
        PropertyDescriptor ResolveProperty(object target, string name)
        {
            var properties = TypeDescriptor.GetProperties(target);
            foreach (PropertyDescriptor property in properties)
            {
                var attrib = property.Attributes[typeof(WigoCodePropertyAttribute)] as WigoCodePropertyAttribute;
                if (attrib == null)
                    continue;

                // A null attribute Name means the code name is the CLR property name itself.
                string propName = attrib.Name ?? property.Name;
                if (propName == name)
                    return property;
            }

            return null;
        }

        /// <summary>
        /// Adds a converted operand to a composite, merging it in when it is the same kind of
        /// composite, so chained operators become one flat node. For example, a and b and c gives
        /// one And node with three children instead of nested Ands. Numeric operands merge only
        /// when they use the same operator. A right-hand operand merges only for Add and Multiply,
        /// so a + (b + c) becomes one Add node with a, b and c. a - (b - c), however, keeps the
        /// inner Subtract as a nested child.
        /// </summary>
        void AddActionFlat<T>(T action, IExpressionAction added, bool right = false)
            where T : CompositeAction
        {
            var numeric = added as NumericOpExpressionAction;
            // The cast of action to NumericOpExpressionAction is reached only when added is both T
            // and a numeric operation.
            if (added is T && (numeric == null || numeric.Type == (action as NumericOpExpressionAction).Type
                && (!right || numeric.Type == NumericOpType.Add || numeric.Type == NumericOpType.Multiply)))
            {
                var composite = (T)added;
                var toAdd = composite.Actions.ToArray();
                // The merged composite's list is emptied so that its children end up listed only
                // under action.
                composite.Actions.Clear();
                foreach (var add in toAdd)
                    action.AddAction(add);
            }
            else
                action.AddAction((ActionBase)added);
        }

        /// <summary>
        /// Required lookup by identifier. It throws BuilderImportException at the name's line and
        /// column when the identifier is not in the map.
        /// </summary>
        private WigoObjectBase GetObjectSafe(LuaName name)
        {
            WigoObjectBase obj;
            if (!m_objects.TryGetValue(name.Name, out obj))
                throw new BuilderImportException(name.Node.Line, name.Node.CharPositionInLine, "Object '" + name + "' was not found");

            return obj;
        }

        /// <summary>
        /// Typed required lookup. Besides throwing for an unknown identifier, it also throws when
        /// the object exists but is not a T, and the message names the expected type.
        /// </summary>
        private T GetObjectSafe<T>(LuaName name) where T : class
        {
            var obj = GetObjectSafe(name) as T;
            if (obj == null)
                throw new BuilderImportException(name.Node.Line, name.Node.CharPositionInLine, "Object '" + name + "' was not of the expected type: " + typeof(T).Name);

            return obj;
        }

        /// <summary>
        /// Optional lookup: it returns null for an unknown identifier instead of throwing.
        /// </summary>
        private WigoObjectBase GetObjectSafeNull(LuaName name)
        {
            WigoObjectBase obj;
            m_objects.TryGetValue(name.Name, out obj);
            return obj;
        }

        /// <summary>
        /// Optional typed lookup. It returns null only when the identifier is absent. An object
        /// that exists with the wrong type still throws, so naming a zone where media is expected
        /// is an error, while an unknown name simply yields null.
        /// </summary>
        private T GetObjectSafeNull<T>(LuaName name) where T : class
        {
            var obj = GetObjectSafeNull(name);
            if (obj == null)
                return null;

            var tobj = obj as T;
            if (tobj == null)
                throw new BuilderImportException(name.Node.Line, name.Node.CharPositionInLine, "Object '" + name + "' was not of the expected type: " + typeof(T).Name);

            return tobj;
        }

        /// <summary>
        /// Converts one Lua expression by testing shapes in order: binary operators, not, member
        /// access, literals, function calls, then plain names. Every path either returns a newly
        /// built action or reaches the final snippet, so the method does not return null. Binary
        /// operators outside the listed cases, and unmatched member, call or name shapes, all end
        /// at the snippet.
        /// </summary>
        private IExpressionAction ConvertExpression(LuaExpression exp)
        {
            if (exp is LuaBinaryExpression)
            {
                LuaBinaryExpression binary = (LuaBinaryExpression)exp;

                switch (binary.Operator)
                {
                    // Both sides are flattened, so a run of ands produces a single And node.
                    case LuaBinaryOperator.And:
                        {
                            var action = new AndExpressionAction();
                            AddActionFlat(action, ConvertExpression(binary.Left));
                            AddActionFlat(action, ConvertExpression(binary.Right));
                            return action;
                        }
                    case LuaBinaryOperator.Add:
                    case LuaBinaryOperator.Subtract:
                    case LuaBinaryOperator.Multiply:
                    case LuaBinaryOperator.Divide:
                    case LuaBinaryOperator.Modulo:
                    case LuaBinaryOperator.Power:
                        {
                            // The left operand merges whenever it uses the same operator. For
                            // example, a - b - c parses as (a - b) - c and becomes one Subtract
                            // node with children a, b and c, evaluated left to right.
                            var action = new NumericOpExpressionAction();
                            switch (binary.Operator)
                            {
                                case LuaBinaryOperator.Add:
                                    action.Type = NumericOpType.Add;
                                    break;
                                case LuaBinaryOperator.Subtract:
                                    action.Type = NumericOpType.Subtract;
                                    break;
                                case LuaBinaryOperator.Multiply:
                                    action.Type = NumericOpType.Multiply;
                                    break;
                                case LuaBinaryOperator.Divide:
                                    action.Type = NumericOpType.Divide;
                                    break;
                                case LuaBinaryOperator.Modulo:
                                    action.Type = NumericOpType.Modulo;
                                    break;
                                case LuaBinaryOperator.Power:
                                    action.Type = NumericOpType.Exponentiate;
                                    break;
                            }
                            AddActionFlat(action, ConvertExpression(binary.Left));
                            AddActionFlat(action, ConvertExpression(binary.Right), true);
                            return action;
                        }
                    case LuaBinaryOperator.Or:
                        {
                            var action = new OrExpressionAction();
                            AddActionFlat(action, ConvertExpression(binary.Left));
                            AddActionFlat(action, ConvertExpression(binary.Right));
                            return action;
                        }
                    case LuaBinaryOperator.Concatenate:
                        {
                            var action = new ConcatenateExpressionAction();
                            AddActionFlat(action, ConvertExpression(binary.Left));
                            AddActionFlat(action, ConvertExpression(binary.Right));
                            return action;
                        }
                    case LuaBinaryOperator.Equal:
                    case LuaBinaryOperator.NotEqual:
                    case LuaBinaryOperator.Less:
                    case LuaBinaryOperator.LessOrEqual:
                    case LuaBinaryOperator.Greater:
                    case LuaBinaryOperator.GreaterOrEqual:
                        {
                            // Zone.ZoneState == "Inside" becomes a zone distance test instead of a
                            // generic comparison. The member's prefix must be a plain name of a
                            // WigoZone, or the cast or the lookup throws. The right side must be a
                            // string literal. An unrecognised string leaves Distance at its
                            // default value.
                            if (binary.Operator == LuaBinaryOperator.Equal && binary.Left is LuaMemberExpression && ((LuaMemberExpression)binary.Left).Name.Name == "ZoneState")
                            {
                                var action = new ZoneDistanceExpressionAction();
                                var zone = GetObjectSafe<WigoZone>((LuaName)((LuaMemberExpression)binary.Left).Expression);
                                action.Zone.Content = new ObjectExpressionAction { Target = zone };

                                switch ((string)((LuaValueExpression)binary.Right).Value)
                                {
                                    case "Proximity":
                                        action.Distance = WigoZoneDistance.Proximity;
                                        break;
                                    case "Distant":
                                        action.Distance = WigoZoneDistance.Distant;
                                        break;
                                    case "Inside":
                                        action.Distance = WigoZoneDistance.Inside;
                                        break;
                                    case "NotInRange":
                                        action.Distance = WigoZoneDistance.NotInRange;
                                        break;
                                }

                                return action;
                            }

                            // This comparison node is created before the button check and is
                            // discarded when a button case returns.
                            var output = new CompareExpressionAction();
                            // Comparing the name action with "Button1", "Button2" or the nil
                            // literal (value null) becomes a message box button test, with nil
                            // mapping to Cancel. Any other right-hand string falls through to an
                            // ordinary comparison. The right side must be a literal whose value is
                            // a string or null, or the casts throw.
                            if (binary.Operator == LuaBinaryOperator.Equal &&
                                binary.Left is LuaName && ((LuaName)binary.Left).Name == "action")
                            {
                                switch ((string)((LuaValueExpression)binary.Right).Value)
                                {
                                    case "Button1":
                                        return new MessageBoxButtonExpressionAction { Button = WigoMessageBoxButton.Button1 };
                                    case "Button2":
                                        return new MessageBoxButtonExpressionAction { Button = WigoMessageBoxButton.Button2 };
                                    case null:
                                        return new MessageBoxButtonExpressionAction { Button = WigoMessageBoxButton.Cancel };
                                }
                            }

                            switch (binary.Operator)
                            {
                                case LuaBinaryOperator.Equal:
                                    output.Operator = CompareExpressionOperator.Equal;
                                    break;
                                case LuaBinaryOperator.NotEqual:
                                    output.Operator = CompareExpressionOperator.NotEqual;
                                    break;
                                case LuaBinaryOperator.Less:
                                    output.Operator = CompareExpressionOperator.Less;
                                    break;
                                case LuaBinaryOperator.LessOrEqual:
                                    output.Operator = CompareExpressionOperator.LessEqual;
                                    break;
                                case LuaBinaryOperator.Greater:
                                    output.Operator = CompareExpressionOperator.Greater;
                                    break;
                                case LuaBinaryOperator.GreaterOrEqual:
                                    output.Operator = CompareExpressionOperator.GreaterEqual;
                                    break;
                            }

                            // Comparison operands are converted without flattening, so a
                            // comparison always has exactly two sides.
                            output.LeftContent = ConvertExpression(binary.Left);
                            output.RightContent = ConvertExpression(binary.Right);
                            return output;
                        }
                }
            }
            if (exp is LuaUnaryExpression)
            {
                LuaUnaryExpression unary = (LuaUnaryExpression)exp;
                switch (unary.Operator)
                {
                    // Only not applied to x:Contains(y) is handled, by flipping the mode, so not
                    // P:Contains(I) becomes NotContains. Any other not breaks out to the snippet
                    // fallback for the whole expression.
                    case LuaUnaryOperator.Not:
                        {
                            var inner = ConvertExpression(unary.Expression);
                            if (inner is ContainsExpressionAction)
                            {
                                ContainsExpressionAction contains = (ContainsExpressionAction)inner;
                                contains.Mode = contains.Mode == ContainsExpressionMode.Contains ? ContainsExpressionMode.NotContains : ContainsExpressionMode.Contains;
                                return contains;
                            }
                            break;
                        }
                }
            }
            else if (exp is LuaMemberExpression)
            {
                // Resolve a.b.c
                var member = (LuaMemberExpression)exp;
                // Handles a.b where a is a plain name. The object must exist or GetObjectSafe
                // throws, and b must be a code property or the result is a snippet.
                if (member.Expression is LuaName)
                {
                    var obj = GetObjectSafe((LuaName)member.Expression);
                    var prop = ResolveProperty(obj, member.Name.Name);
                    if (prop != null)
                        return new ObjectPropertyReferenceExpressionAction() { Target = obj, Property = prop };
                }
                else if (member.Expression is LuaIndexExpression)
                {
                    // Handles the shape x.y["id"].b. The indexed expression must be a member
                    // access on a plain name of a commandable object; the member name y itself is
                    // not checked. The command whose Identifier equals the literal key is
                    // selected, and Single throws when zero or several commands match.
                    var index = (LuaIndexExpression)member.Expression;
                    var prefix = (LuaMemberExpression)index.Expression;

                    var commandable = GetObjectSafe<IWigoCommandable>((LuaName)prefix.Expression);
                    var target = commandable.Commands.Where(x => x.Identifier.Equals(((LuaValueExpression)index.Key).Value)).Single();

                    var prop = ResolveProperty(target, member.Name.Name);
                    if (prop != null)
                        return new ObjectPropertyReferenceExpressionAction { Target = target, Property = prop };
                }
            }
            else if (exp is LuaValueExpression)
            {
                LuaValueExpression value = (LuaValueExpression)exp;
                // Literal values pass through unchanged, including a nil literal as null.
                return new ValueExpressionAction() { Value = value.Value };
            }
            else if (exp is LuaFunctionCallExpression)
            {
                LuaFunctionCallExpression call = (LuaFunctionCallExpression)exp;
                // Calls are matched on the source text of the callee, so only these exact
                // spellings are recognised.
                switch (call.Expression.ToString())
                {
                    case "Wherigo.NoCaseEquals":
                        // Wherigo.NoCaseEquals(a, b) becomes a case-insensitive equality test of
                        // its first two arguments.
                        return new CompareExpressionAction() { IgnoreCase = true, Operator = CompareExpressionOperator.Equal, LeftContent = ConvertExpression(call.Args[0]), RightContent = ConvertExpression(call.Args[1]) };
                    case "tonumber":
                        return ConvertExpression(call.Args[0]); // Everything is treated implicitly as a number in the builder.
                }

                // Convert x:Contains(y)
                if (call.Method != null)
                {
                    // x:Contains(y) becomes a containment test. Both the receiver and the argument
                    // must be plain names of known objects, or the casts or the lookups throw.
                    // Other method names fall through to the snippet.
                    switch (call.Method.Name)
                    {
                        case "Contains":
                            return new ContainsExpressionAction()
                            {
                                Container = { Content = new ObjectExpressionAction { Target = GetObjectSafe((LuaName)call.Expression) } },
                                Item = { Content = new ObjectExpressionAction { Target = GetObjectSafe((LuaName)call.Args[0]) } },
                                Mode = ContainsExpressionMode.Contains
                            };
                    }
                }
            }
            else if (exp is LuaName)
            {
                var name = (exp as LuaName).Name;
                // input and target are matched before the object map, so an object with one of
                // these identifiers is never reached through this branch.
                switch (name)
                {
                    case "input":
                        return new InputAnswerExpressionAction();
                    case "target":
                        return new CommandTargetExpressionAction();
                }

                WigoObjectBase obj;
                // Variables are wrapped in ObjectReferenceExpressionAction and all other objects
                // in ObjectExpressionAction. Unknown names fall through to the snippet.
                if (m_objects.TryGetValue(name, out obj))
                {
                    if (obj is WigoVariable)
                        return new ObjectReferenceExpressionAction { Target = obj };
                    else
                        return new ObjectExpressionAction { Target = obj };
                }
            }

            // The fallback keeps the expression's own Lua source text.
            return new SnippetExpressionAction { Value = exp.ToString() };
        }

        /// <summary>
        /// Builds one IfElseAction with a branch for the if, one for each elseif, and a
        /// condition-less branch for the else. An else whose only converted statement is itself an
        /// if/else has its branches spliced in. For example, if a then X else if b then Y else Z
        /// end end yields the flat chain a:X, b:Y, else:Z, the same as if it were written with
        /// elseif.
        /// </summary>
        private IfElseAction ConvertIfStatement(LuaIfStatement stat)
        {
            var result = new IfElseAction();

            var branch = new IfElseBranchAction();
            branch.Condition = ConvertExpression(stat.Condition);
            ConvertStatements(branch, stat.Statements);
            result.Actions.Add(branch);

            // Cast throws InvalidCastException if any ElseIfs entry is not a LuaIfStatement.
            foreach (var elseif in stat.ElseIfs.Cast<LuaIfStatement>())
            {
                branch = new IfElseBranchAction();
                branch.Condition = ConvertExpression(elseif.Condition);
                ConvertStatements(branch, elseif.Statements);

                result.Actions.Add(branch);
            }

            if (stat.Else != null)
            {
                branch = new IfElseBranchAction();
                ConvertStatements(branch, stat.Else);

                // An else body that converts to nothing, such as one holding only comments, adds
                // no branch.
                if (branch.Actions.Count > 0)
                {
                    if (branch.Actions.Count == 1 && branch.Actions[0] is IfElseAction)
                    {
                        var child = (IfElseAction)branch.Actions[0];
                        var actions = child.Actions.ToArray();
                        // The nested if's list is emptied so that its branches end up listed only
                        // under result.
                        child.Actions.Clear();
                        foreach (var action in actions)
                            result.Actions.Add(action);
                    }
                    else
                    {
                        result.Actions.Add(branch);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Converts one statement. It returns null only for comments, which ConvertStatements
        /// skips. Unrecognised statements, and recognised calls that break out of their switch, end
        /// as a SnippetAction with the statement's source text.
        /// </summary>
        private ActionBase ConvertStatement(LuaStatement stat)
        {
            if (stat is LuaComment)
                return null;

            if (stat is LuaIfStatement)
                return ConvertIfStatement((LuaIfStatement)stat);

            if (stat is LuaExpressionStatement)
            {
                LuaExpressionStatement expStat = (LuaExpressionStatement)stat;
                if (expStat.Expression is LuaFunctionCallExpression)
                {
                    LuaFunctionCallExpression fnExp = (LuaFunctionCallExpression)expStat.Expression;
                    switch (fnExp.Expression.ToString())
                    {
                        case "Wherigo.Command":
                            // The first argument must be a string literal. DriveTo and SaveClose
                            // both map to the save-and-close action, and other command strings
                            // break out to the snippet.
                            string command = (string)((LuaValueExpression)fnExp.Args[0]).Value;
                            switch (command)
                            {
                                case "StopSound":
                                    return new StopAudioAction();
                                case "DriveTo":
                                case "SaveClose":
                                    return new SaveCloseGameAction();
                            }
                            break;
                        case "Wherigo.ShowScreen":
                            // With one argument, the screen is chosen by the constant's source
                            // text, and an unrecognised constant throws ArgumentException instead
                            // of producing a snippet. With two arguments, the second argument is
                            // converted as the detail target and the first is not used. Any other
                            // argument count becomes a snippet.
                            if (fnExp.Args.Count == 1)
                            {
                                var showScreen = new ShowScreenAction();
                                switch (fnExp.Args[0].ToString())
                                {
                                    case "Wherigo.MAINSCREEN":
                                        showScreen.Screen = WigoScreen.Main;
                                        break;
                                    case "Wherigo.LOCATIONSCREEN":
                                        showScreen.Screen = WigoScreen.Location;
                                        break;
                                    case "Wherigo.ITEMSCREEN":
                                        showScreen.Screen = WigoScreen.Item;
                                        break;
                                    case "Wherigo.INVENTORYSCREEN":
                                        showScreen.Screen = WigoScreen.Inventory;
                                        break;
                                    case "Wherigo.TASKSCREEN":
                                        showScreen.Screen = WigoScreen.Task;
                                        break;
                                    default:
                                        throw new ArgumentException(fnExp.Args[0].ToString());
                                }
                                return showScreen;
                            }
                            if (fnExp.Args.Count == 2)
                            {
                                return new ShowDetailScreenAction() { Target = { Content = ConvertExpression(fnExp.Args[1]) } };
                            }
                            break;
                        case "Wherigo.PlayAudio":
                            return new PlayAudioAction() { Sound = { Content = ConvertExpression(fnExp.Args[0]) } };
                        case "Wherigo.MessageBox":
                            {
                                var messageBox = new MessageBoxAction();
                                // The single argument must be a table constructor whose fields all
                                // have name keys, or the casts throw. Unknown keys are ignored.
                                var table = (LuaTableConstructorExpression)fnExp.Args[0];
                                foreach (LuaFieldObject field in table.Fields)
                                {
                                    switch (((LuaName)field.Key).Name)
                                    {
                                        case "Text":
                                            messageBox.Text = ConvertExpression(field.Value);
                                            break;
                                        case "Media":
                                            // A Media name that is not in the map leaves Media
                                            // null.
                                            messageBox.Media = GetObjectSafeNull<WigoMedia>((LuaName)field.Value);
                                            break;
                                        case "Callback":
                                            {
                                                // The callback is evaluated statically against the
                                                // cartridge context to obtain the function. A null
                                                // result means nothing is converted and SkipCancel
                                                // keeps its current value.
                                                var func = (LuaFunction)field.Value.Eval(LuaEvalOptions.Static, m_cartridgeContext);
                                                if (func == null)
                                                    break;

                                                var statements = func.Statements;
                                                // A body that is exactly one if with no elseif or
                                                // else and whose condition text is "action ~= nil"
                                                // is unwrapped. Its inner statements are converted
                                                // and SkipCancel is set to true. Any other body is
                                                // converted whole with SkipCancel false. The test
                                                // compares the condition's ToString text, so a
                                                // condition written in another form is not
                                                // unwrapped.
                                                var ifStatement = statements.Count == 1 ? statements[0] as LuaIfStatement : null;
                                                if (ifStatement != null && ifStatement.ElseIfs.Count == 0 && ifStatement.Else == null && ifStatement.Condition.ToString() == "action ~= nil")
                                                {
                                                    statements = ((LuaIfStatement)func.Statements[0]).Statements;
                                                    messageBox.SkipCancel = true;
                                                }
                                                else
                                                    messageBox.SkipCancel = false;
                                                ConvertStatements(messageBox.ButtonClickedAction, statements);
                                                break;
                                            }
                                        case "Buttons":
                                            {
                                                var buttons = (LuaTableConstructorExpression)field.Value;
                                                // Two entries set both button labels and one entry
                                                // sets only the first. Any other count leaves the
                                                // labels unchanged. Entries must be string literals,
                                                // or the casts throw.
                                                if (buttons.Fields.Count == 2)
                                                {
                                                    messageBox.Button1Text = (string)((LuaValueExpression)buttons.Fields[0].Value).Value;
                                                    messageBox.Button2Text = (string)((LuaValueExpression)buttons.Fields[1].Value).Value;
                                                }
                                                else if (buttons.Fields.Count == 1)
                                                {
                                                    messageBox.Button1Text = (string)((LuaValueExpression)buttons.Fields[0].Value).Value;
                                                }
                                                break;
                                            }
                                    }
                                }
                                return messageBox;
                            }
                        case "Wherigo.Dialog":
                            {
                                var action = new DialogAction();
                                // Each value in the dialog table must itself be a table
                                // constructor, and each becomes one entry in order. Text and Media
                                // are read as for MessageBox, and other keys are ignored.
                                var dialog = (LuaTableConstructorExpression)fnExp.Args[0];
                                foreach (var item in dialog.Fields.Select(x => x.Value))
                                {
                                    var entry = new DialogEntryAction();
                                    foreach (LuaFieldObject field in ((LuaTableConstructorExpression)item).Fields)
                                    {
                                        switch (((LuaName)field.Key).Name)
                                        {
                                            case "Text":
                                                entry.Text = ConvertExpression(field.Value);
                                                break;
                                            case "Media":
                                                entry.Media = GetObjectSafeNull<WigoMedia>((LuaName)field.Value);
                                                break;
                                        }
                                    }

                                    action.AddAction(entry);
                                }
                                return action;
                            }
                        case "Wherigo.GetInput":
                            {
                                var action = new InputAction();
                                // The first argument is converted as the input object to show.
                                action.Input.Content = ConvertExpression(fnExp.Args[0]);
                                return action;
                            }
                    }

                    if (fnExp.Method != null)
                    {
                        // Method-call statements are dispatched on the method name alone, and the
                        // receiver is not type-checked. Start and Stop convert the receiver as the
                        // timer, while RequestSync does not use the receiver at all.
                        switch (fnExp.Method.Name)
                        {
                            case "Start":
                                return new TimerStartAction() { Timer = { Content = ConvertExpression(fnExp.Expression) } };
                            case "Stop":
                                return new TimerStopAction() { Timer = { Content = ConvertExpression(fnExp.Expression) } };
                            case "RequestSync":
                                return new SaveGameAction();
                            case "MoveTo":
                                {
                                    // Requires at least one argument. A plain name sets the
                                    // container. A non-nil literal breaks out to the snippet. A
                                    // nil literal, or any other argument shape, returns the move
                                    // with no container set.
                                    var action = new MoveAction();
                                    action.Item.Content = ConvertExpression(fnExp.Expression);
                                    if (fnExp.Args[0] is LuaName)
                                    {
                                        action.Container.Content = ConvertExpression(fnExp.Args[0]);
                                        return action;
                                    }
                                    if (fnExp.Args[0] is LuaValueExpression && ((LuaValueExpression)fnExp.Args[0]).Value != null)
                                        break;
                                    return action;
                                }
                        }
                    }
                }
            }
            else if (stat is LuaAssignmentStatement)
            {
                LuaAssignmentStatement assStat = (LuaAssignmentStatement)stat;
                // Only single-target, single-value assignments become SetAction. Something like a,
                // b = 1, 2 becomes a snippet.
                if (assStat.Variables.Count == 1 && assStat.Expressions.Count == 1)
                {
                    return new SetAction() { Left = { Content = ConvertExpression(assStat.Variables[0]) }, Right = { Content = ConvertExpression(assStat.Expressions[0]) } };
                }
            }

            return new SnippetAction { Value = stat.ToString() };
        }

        /// <summary>
        /// Builds a dictionary context from the cartridge context, passing it for both constructor
        /// parameters, and registers every object under its identifier except WigoCartridge
        /// instances.
        /// </summary>
        private LuaDictionaryContext CreateLuaContext()
        {
            LuaDictionaryContext ctx = new LuaDictionaryContext(m_cartridgeContext, m_cartridgeContext);
            foreach (var kv in m_objects)
            {
                if (kv.Value is WigoCartridge)
                    continue;

                ctx.SetValue(kv.Key, kv.Value);
            }
            return ctx;
        }

        /// <summary>
        /// Appends the converted statements in source order, skipping the nulls produced for
        /// comments.
        /// </summary>
        private void ConvertStatements(CompositeActionBase action, IEnumerable<LuaStatement> statements)
        {
            foreach (var stat in statements)
            {
                var converted = ConvertStatement(stat);
                if (converted == null)
                    continue;

                action.AddAction(converted);
            }
        }

        /// <summary>
        /// Clears the event's existing actions first, so converting again replaces the actions
        /// instead of appending to them. A null function leaves the event empty. A non-null
        /// function must be a LuaFunction, or the cast throws.
        /// </summary>
        public void ConvertEvent(EventAction eventAction, ILuaFunction luaFunction)
        {
            eventAction.Actions.Clear();
            if (luaFunction == null)
                return;

            ConvertStatements(eventAction, ((LuaFunction)luaFunction).Statements);
        }
    }
}
