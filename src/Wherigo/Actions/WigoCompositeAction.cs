/*
 * Defines the composite and leaf actions that turn this editor's Wherigo action trees into Lua
 * statements and expressions through a WigoLuaExportContext. Composite actions serialize their
 * child Actions after the shared fields written by WigoActionBase, and each subclass limits which
 * children it accepts. Random choices keep a TotalWeight that is recomputed whenever a branch's
 * weight, a branch's enabled state or the branch list changes, and at export they become a
 * cumulative-threshold if chain. Time expressions can share one cached date table per export
 * context. Snippet actions hold ready-made Lua DOM nodes and can't be serialized.
 */
using System;
using System.Linq;
using System.Windows;
using LorroRex.Collections;
using LorroRex.Diagrams;
using LorroRex.LuaParser;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using System.Collections.Generic;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    /// <summary>
    /// Base for actions that own child actions; it routes shared serialization and cloning through
    /// the static helpers on WigoActionBase, because this class derives from CompositeAction rather
    /// than WigoActionBase.
    /// </summary>
    public abstract class WigoCompositeAction : CompositeAction, IXSerializable
    {
        /// <summary>
        /// Common fields go first and the child list second; XRead reads them back in the same
        /// order.
        /// </summary>
        public virtual void XWrite(XSerializationInfo info)
        {
            WigoActionBase.XWrite(this, info);

            info.AddValues("Actions", Actions);
        }

        public virtual void XRead(XSerializationInfo info)
        {
            WigoActionBase.XRead(this, info);

            // Children are appended in stored order onto whatever Actions already holds, so the
            // order of the saved list is the order of execution.
            foreach(ActionBase action in info.GetValues("Actions"))
            {
                Actions.Add(action);
            }
        }

        /// <summary>
        /// Cloning uses the same WigoActionBase helper as leaf actions, so composites and leaves
        /// copy alike.
        /// </summary>
        public override object Clone()
        {
            return WigoActionBase.Clone(this);
        }
    }

    /// <summary>
    /// Arbitrary function (bloc of code, no return code)
    /// </summary>
    public abstract class FunctionAction : WigoCompositeAction
    {
        /// <summary>
        /// Only statement actions may be children, because the body is emitted as a list of Lua
        /// statements.
        /// </summary>
        public override bool CanAddAction(ActionBase action)
        {
            return action is IStatementAction;
        }
    }

    /// <summary>
    /// Handler body attached to an owner object; it has no parameters of its own and only accepts
    /// statement children.
    /// </summary>
    public class EventAction : FunctionAction
    {
        private WigoObjectBase m_owner;

        /// <summary>
        /// Events belong to their owner, so the editor may not delete them on their own.
        /// </summary>
        public override bool CanRemove
        {
            get { return false; }
        }

        public WigoObjectBase Owner
        {
            get { return m_owner; }
        }

        public EventAction()
        {
        }

        public override bool CanAddAction(ActionBase action)
        {
            return action is IStatementAction;
        }

        /// <summary>
        /// Sets both the owner and the display name in one call; call it before the handler is
        /// shown or exported.
        /// </summary>
        public void SetOwner(WigoObjectBase owner, string name)
        {
            m_owner = owner;
            Name = name;
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);

            // Only the owner reference is added here; the name and the child actions come from the
            // base serialization.
            info.AddValue("Owner", m_owner);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);

            m_owner = info.GetValue<WigoObjectBase>("Owner");
        }
    }

    /// <summary>
    /// Event handler published as a member of the Lua table named by WigoCartridge.LuaUrwigo
    /// instead of on its owner.
    /// </summary>
    public class GlobalEventAction : EventAction
    {
        private string m_identifier;

        /// <summary>
        /// Asks the export context whether a Lua function was emitted for this handler, so callers
        /// can avoid pointing at a function that does not exist.
        /// </summary>
        public bool IsHandlerGenerated
        {
            get { return WigoLuaExportContext.GetIsMethodGenerated(this); }
        }

        /// <summary>
        /// Calls the two-argument SetOwner first, then records the identifier that becomes the Lua
        /// member name.
        /// </summary>
        public void SetOwner(WigoObjectBase owner, string name, string identifier)
        {
            SetOwner(owner, name);
            m_identifier = identifier;
        }

        /// <summary>
        /// Builds the reference to the handler in Lua: for an identifier such as OnStart the
        /// expression is the LuaUrwigo table indexed by OnStart.
        /// </summary>
        public LuaExpression GetLuaExpression()
        {
            return new LuaMemberExpression(WigoCartridge.LuaUrwigo, new LuaName(m_identifier));
        }

        /// <summary>
        /// Registers this action as a method defined at that same two-part path, so the function
        /// and the reference from GetLuaExpression agree.
        /// </summary>
        public void LuaGlobalEventExport(WigoLuaExportContext context)
        {
            context.AddMethod(null, new[] { WigoCartridge.LuaUrwigo, new LuaName(m_identifier) }, null, this, false);
        }
    }

    /// <summary>
    /// Statement that calls a user function with no arguments; the function is picked through a
    /// child expression container.
    /// </summary>
    public class FunctionCallAction : WigoActionBase, IStatementAction
    {
        /// <summary>
        /// Read-only dependency property: only this class can replace the container, so outside
        /// code can change its content but not swap it.
        /// </summary>
        private static readonly DependencyPropertyKey FunctionPropertyKey = DependencyProperty.RegisterReadOnly("Function", typeof(ObjectExpressionContainerAction<WigoFunction>), typeof(FunctionCallAction), new PropertyMetadata(null));
        public static readonly DependencyProperty FunctionProperty = FunctionPropertyKey.DependencyProperty;

        static FunctionCallAction()
        {
            NamePropertyKey.OverrideMetadata(typeof(FunctionCallAction), new PropertyMetadata(WherigoActionsRes.FunctionCall));
        }

        public ObjectExpressionContainerAction<WigoFunction> Function
        {
            get { return (ObjectExpressionContainerAction<WigoFunction>)GetValue(FunctionProperty); }
            private set { SetValue(FunctionPropertyKey, value); }
        }

        public FunctionCallAction()
        {
            // The container is made once per instance with this action as parent; XRead relies on
            // it existing and only fills its Content.
            Function = new ObjectExpressionContainerAction<WigoFunction>(this, WherigoActionsRes.FunctionCall_Function);
        }

        public void LuaExport(WigoLuaExportContext context)
        {
            // Emits a bare call statement such as f() where f is the name the context gives the
            // target; the call passes no arguments.
            context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(context.GetName(Function.Target), null)));
        }

        protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);

            // A call with no enabled function content gets a validation error, since export would
            // have no target to name.
            if (!Function.HasEnabledContent)
            {
                validationErrors.Add(WherigoActionsRes.FunctionAction_FunctionSet);
            }
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);

            // Only the container's content is stored; the container itself is rebuilt by the
            // constructor.
            info.AddValue<IExpressionAction>("FunctionContent", Function.Content);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);

            Function.Content = info.GetValue<IExpressionAction>("FunctionContent");
        }

    }

    /// <summary>
    /// Numeric expression that reads one part of the current local time from a Lua os.date table.
    /// </summary>
    public class TimeExpressionAction : WigoActionBase, IExpressionAction
    {
        /// <summary>
        /// Name of the Lua local that holds the shared date table when caching is on.
        /// </summary>
        private static string m_cacheVariableName = "_Urwigo_Date";

        public static readonly DependencyProperty TimeValueProperty = DependencyProperty.Register("TimeValue", typeof(WigoTimeValue), typeof(TimeExpressionAction), new PropertyMetadata(WigoTimeValue.Day));

        /// <summary>
        /// Caching is on by default, so time expressions in one export share a single snapshot of
        /// the clock.
        /// </summary>
        public static readonly DependencyProperty CachedProperty = DependencyProperty.Register("Cached", typeof(bool), typeof(TimeExpressionAction), new PropertyMetadata(true));

        static TimeExpressionAction()
        {
            NamePropertyKey.OverrideMetadata(typeof(TimeExpressionAction), new PropertyMetadata(WherigoActionsRes.TimeExpressionAction));
        }


        public WigoTimeValue TimeValue
        {
            get { return (WigoTimeValue)GetValue(TimeValueProperty); }
            set { SetValue(TimeValueProperty, value); }
        }

        public bool Cached
        {
            get { return (bool)GetValue(CachedProperty); }
            set { SetValue(CachedProperty, value); }
        }

        /// <summary>
        /// The value is always numeric, whichever part of the date is chosen.
        /// </summary>
        Type IExpressionAction.ExpressionValueType
        {
            get { return typeof(double); }
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);

            info.AddValue("TimeValue", TimeValue);
            info.AddValue("Cached", Cached);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);

            TimeValue = info.GetValue<WigoTimeValue>("TimeValue");
            Cached = info.GetValue<bool>("Cached");
        }

        protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);
        }

        /// <summary>
        /// Maps the selected TimeValue onto the date table expr: plain fields such as day, wday,
        /// month, year, hour, min and sec are read directly, while derived counts such as minutes
        /// in the day call helper functions in the _Urwigo Lua table with the table as their only
        /// argument.
        /// </summary>
        private LuaExpression GetTimeValueExpression(LuaExpression expr)
        {
            switch (TimeValue)
            {
                // Date
                case WigoTimeValue.Day:
                    return new LuaMemberExpression(expr, new LuaName("day"));
                case WigoTimeValue.DayInWeek:
                    return new LuaMemberExpression(expr, new LuaName("wday"));
                case WigoTimeValue.DayInYear:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_DayInYear")), null, expr);
                case WigoTimeValue.Month:
                    return new LuaMemberExpression(expr, new LuaName("month"));
                case WigoTimeValue.Year:
                    return new LuaMemberExpression(expr, new LuaName("year"));

                // Time.Hour
                case WigoTimeValue.Hour:
                    return new LuaMemberExpression(expr, new LuaName("hour"));
                case WigoTimeValue.HourInWeek:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_HourInWeek")), null, expr);
                case WigoTimeValue.HourInMonth:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_HourInMonth")), null, expr);
                case WigoTimeValue.HourInYear:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_HourInYear")), null, expr);

                // Time.Minute
                case WigoTimeValue.Minute:
                    return new LuaMemberExpression(expr, new LuaName("min"));
                case WigoTimeValue.MinuteInDay:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_MinuteInDay")), null, expr);
                case WigoTimeValue.MinuteInWeek:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_MinuteInWeek")), null, expr);
                case WigoTimeValue.MinuteInMonth:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_MinuteInMonth")), null, expr);
                case WigoTimeValue.MinuteInYear:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_MinuteInYear")), null, expr);

                // Time.Second
                case WigoTimeValue.Second:
                    return new LuaMemberExpression(expr, new LuaName("sec"));
                case WigoTimeValue.SecondInHour:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_SecondInHour")), null, expr);
                case WigoTimeValue.SecondInDay:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_SecondInDay")), null, expr);
                case WigoTimeValue.SecondInWeek:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_SecondInWeek")), null, expr);
                case WigoTimeValue.SecondInMonth:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_SecondInMonth")), null, expr);
                case WigoTimeValue.SecondInYear:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Date_SecondInYear")), null, expr);

                // Any TimeValue with no case here stops the export with an ArgumentException
                // instead of emitting wrong Lua.
                default:
                    throw new ArgumentException("TimeValue");
            }
        }

        /// <summary>
        /// Builds os.date("*t"), which in Lua returns the local time as a table with fields year,
        /// month, day, hour, min, sec and wday.
        /// </summary>
        private static LuaExpression GetOsDate()
        {
            return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("os"), new LuaName("date")), null, new LuaValueExpression("*t"));
        }

        /// <summary>
        /// With Cached on, for TimeValue Minute the result is _Urwigo_Date.min over a shared local;
        /// with it off it is os.date("*t").min, which reads the clock again at each use.
        /// </summary>
        public LuaExpression GetLuaExpression(WigoLuaExportContext context)
        {
            if (Cached)
            {
                // The local is added only for the first cached time expression in a context; later
                // ones reuse it, so all of them see the same instant.
                if (!context.Locals.ContainsKey(m_cacheVariableName))
                    context.Locals.Add(m_cacheVariableName, GetOsDate());

                return GetTimeValueExpression(new LuaName(m_cacheVariableName));
            }
            else
                return GetTimeValueExpression(GetOsDate());
        }
    }

    /// <summary>
    /// Statement action that carries Lua statements built in code and copies them into the output
    /// unchanged.
    /// </summary>
    public class LuaSnippetAction : WigoActionBase, IStatementAction
    {
        public List<LuaStatement> Statements { get { return m_statements; } }
        private List<LuaStatement> m_statements = new List<LuaStatement>();

        public LuaSnippetAction()
        {
        }

        public LuaSnippetAction(params LuaStatement[] statements)
        {
            m_statements.AddRange(statements);
        }

        /// <summary>
        /// Serialization is not supported: both XWrite and XRead throw InvalidOperationException,
        /// so these actions can't be saved or loaded this way.
        /// </summary>
        public override void XWrite(XSerializationInfo info)
        {
            throw new InvalidOperationException();
        }

        public override void XRead(XSerializationInfo info)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Statements are added in list order onto the context's current statement list, with no
        /// validation or renaming.
        /// </summary>
        public void LuaExport(WigoLuaExportContext context)
        {
            foreach(var statement in m_statements)
                context.Statements.Add(statement);
        }
    }

    /// <summary>
    /// Expression action wrapping a Lua expression built in code; like LuaSnippetAction it throws
    /// on XWrite and XRead.
    /// </summary>
    public class LuaSnippetExpressionAction : WigoActionBase, IExpressionAction
    {
        private LuaExpression m_expression;

        public LuaExpression Expression
        {
            get { return m_expression; }
            set { m_expression = value; }
        }

        /// <summary>
        /// Returns null, so this action states no value type.
        /// </summary>
        public Type ExpressionValueType
        {
            get { return null; }
        }

        public LuaSnippetExpressionAction()
        {
        }

        public LuaSnippetExpressionAction(LuaExpression expression)
        {
            m_expression = expression;
        }

        public override void XWrite(XSerializationInfo info)
        {
            throw new InvalidOperationException();
        }

        public override void XRead(XSerializationInfo info)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Returns the stored expression as it is, which is null if none was set.
        /// </summary>
        public LuaExpression GetLuaExpression(WigoLuaExportContext context)
        {
            return m_expression;
        }
    }

    /// <summary>
    /// One weighted branch of a RandomChoiceAction, holding the statements that run when that
    /// branch is picked.
    /// </summary>
    public class RandomChoiceBranchAction : WigoCompositeAction
    {
        /// <summary>
        /// Weight defaults to 1.0 and is coerced so it never drops below zero; changes notify the
        /// parent so its total stays current.
        /// </summary>
        public static readonly DependencyProperty WeightProperty = DependencyProperty.Register("Weight", typeof(double), typeof(RandomChoiceBranchAction), new PropertyMetadata(1.0, OnWeightEnabledChanged, CoerceWeight));

        static RandomChoiceBranchAction()
        {
            NamePropertyKey.OverrideMetadata(typeof(RandomChoiceBranchAction), new PropertyMetadata(WherigoActionsRes.RandomChoiceBranch));
            // Enabling or disabling a branch also changes the parent's total, so the same callback
            // is hooked onto Enabled.
            EnabledProperty.OverrideMetadata(typeof(RandomChoiceBranchAction), new PropertyMetadata(OnWeightEnabledChanged));
        }

        public double Weight
        {
            get { return (double)GetValue(WeightProperty); }
            set { SetValue(WeightProperty, value); }
        }

        /// <summary>
        /// Clamps negatives to zero: a weight of -2 is stored as 0.0, which gives that branch no
        /// share of the random range.
        /// </summary>
        private static object CoerceWeight(DependencyObject d, object value)
        {
            double weight = (double)value;

            return Math.Max(0.0, weight);
        }

        /// <summary>
        /// Only a RandomChoiceAction parent is told; a branch with no such parent keeps its value
        /// without further effect.
        /// </summary>
        private static void OnWeightEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var action = (RandomChoiceBranchAction)d;

            var parent = action.Parent as RandomChoiceAction;

            if (parent != null)
            {
                parent.UpdateWeight();
            }
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);

            info.AddValue("Weight", Weight);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);

            Weight = info.GetValue<double>("Weight");
        }

        protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);
        }

        public override bool CanAddAction(ActionBase action)
        {
            return action is IStatementAction;
        }
    }

    /// <summary>
    /// Statement that runs exactly one of its enabled branches, chosen at random in proportion to
    /// their weights.
    /// </summary>
    public sealed class RandomChoiceAction : WigoCompositeAction, IStatementAction
    {
        /// <summary>
        /// Sum of the enabled branches' weights, kept read-only so only UpdateWeight sets it.
        /// </summary>
        private static readonly DependencyPropertyKey TotalWeightPropertyKey = DependencyProperty.RegisterReadOnly("TotalWeight", typeof(double), typeof(RandomChoiceAction), new PropertyMetadata(0.0));

        public static readonly DependencyProperty TotalWeightProperty = TotalWeightPropertyKey.DependencyProperty;

        static RandomChoiceAction()
        {
            NamePropertyKey.OverrideMetadata(typeof(RandomChoiceAction), new PropertyMetadata(WherigoActionsRes.RandomChoice));
        }

        /// <summary>
        /// Adding or removing a branch changes the total, so any change to the child list triggers
        /// a recount.
        /// </summary>
        public RandomChoiceAction()
        {
            Actions.CollectionChanged += ActionsCollectionChanged;
        }

        public double TotalWeight
        {
            get { return (double)GetValue(TotalWeightProperty); }
            private set { SetValue(TotalWeightPropertyKey, value); }
        }

        private void ActionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateWeight();
        }

        /// <summary>
        /// Only branches may be children; this keeps the casts in LuaExport and UpdateWeight valid.
        /// </summary>
        public override bool CanAddAction(ActionBase action)
        {
            return action is RandomChoiceBranchAction;
        }

        /// <summary>
        /// With no enabled branches nothing is emitted at all, not even the random draw.
        /// </summary>
        public void LuaExport(WigoLuaExportContext context)
        {
            var actions = GetEnabledActions().Cast<RandomChoiceBranchAction>().ToArray();

            if (actions.Any())
            {
                // Draws one number into a local _rndChoiceValue with math.random() called with no
                // arguments, which in Lua yields a real number in [0, 1).
                context.Statements.Add(new LuaAssignmentStatement(true, new LuaName("_rndChoiceValue"), new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("math"), new LuaName("random")), null)));

                var sumWeights = actions.Aggregate(0.0, (sum, x) => sum + x.Weight);

                // If every enabled weight is zero, dividing by 1 keeps the thresholds at 0 instead
                // of dividing by zero.
                if (sumWeights == 0.0) sumWeights = 1.0;

                double value = 0.0;
                LuaIfStatement first = new LuaIfStatement();
                var builder = new LuaIfBuilder(first);
                LuaIfStatement stmt;
                // Each branch gets a cumulative threshold: weights 1 and 3 give a sum of 4 and
                // thresholds 0.25 and 1.0, so a draw of 0.4 fails the first test and runs the
                // second branch.
                foreach (var action in actions)
                {
                    value += action.Weight / sumWeights;
                    stmt = builder.Add(
                        new LuaBinaryExpression(
                            new LuaName("_rndChoiceValue"),
                            LuaBinaryOperator.LesserOrEqual,
                            new LuaValueExpression(value)));
                    // Only the branch's enabled children are exported into the body of its own if
                    // statement.
                    context.GetStatements(stmt.Statements, action.GetEnabledActions());
                }
                builder.MakeLastElse();

                // Only the first if statement is added to the output; the later tests are chained
                // onto it by the builder.
                context.Statements.Add(first);
            }
        }

        /// <summary>
        /// Sums the enabled branches the same way LuaExport does, so the shown total matches the
        /// shares used in export.
        /// </summary>
        internal void UpdateWeight()
        {
            var total = GetEnabledActions().Aggregate(0.0, (sum, x) => sum + ((RandomChoiceBranchAction)x).Weight);

            TotalWeight = total;
        }
    }

    /// <summary>
    /// Boolean expression that is true when either the platform is Win32 or the device ID is
    /// Desktop.
    /// </summary>
    public class EmulatorTestExpressionAction : WigoActionBase, IExpressionAction
    {
        static EmulatorTestExpressionAction()
        {
            NamePropertyKey.OverrideMetadata(typeof(EmulatorTestExpressionAction), new PropertyMetadata(WherigoActionsRes.EmulatorTestExpression));
        }

        public Type ExpressionValueType
        {
            get { return typeof(bool); }
        }

        public LuaExpression GetLuaExpression(WigoLuaExportContext context)
        {
            var list = new List<LuaExpression>();
            // Each side compares an Env member with a string, both built through the context's
            // member and string helpers instead of plain literals.
            list.Add(new LuaBinaryExpression(context.GetMemberObfuscated("Env", "Platform"), LuaBinaryOperator.Equal, context.GetObfuscatedString("Win32")));
            list.Add(new LuaBinaryExpression(context.GetMemberObfuscated("Env", "DeviceID"), LuaBinaryOperator.Equal, context.GetObfuscatedString("Desktop")));
            // The order of the two tests is shuffled with the context's random source; since they
            // are joined by or, the value does not depend on the order.
            list.ShuffleInplace(context.Validated.Rand);

            // Folds the list into a chain of or operations starting from the first entry, which
            // assumes the list is not empty.
            LuaExpression expr = list[0];
            for (int i = 1; i < list.Count; i++)
            {
                expr = new LuaBinaryExpression(expr, LuaBinaryOperator.BoolOr, list[i]);
            }

            return expr;
        }
    }
}
