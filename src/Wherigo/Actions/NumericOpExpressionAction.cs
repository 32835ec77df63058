/*
 * Represents an arithmetic expression that combines its child expressions with one operator and
 * can round the result. Validation, serialization and Lua export all read the same three
 * dependency properties: Type picks the operator, Round picks the rounding call and DecimalPlaces
 * is passed to that call. On export, each child from GetEnabledActions is coerced to a number and
 * the children are folded left with the operator. The rounding mode then decides whether the fold
 * is wrapped in an _Urwigo helper call.
 */
using System.Windows.Controls;
using LorroRex.Urwigo.Localization;
using System.Windows;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Diagrams;
using System;
using LorroRex.LuaParser;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public class NumericOpExpressionAction : WigoCompositeAction, IExpressionAction, ISuggestActionValueType
    {
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(NumericOpType), typeof(NumericOpExpressionAction), new PropertyMetadata(NumericOpType.Add));
        public static readonly DependencyProperty RoundProperty = DependencyProperty.Register("Round", typeof(NumericOpRound), typeof(NumericOpExpressionAction), new PropertyMetadata(NumericOpRound.None));
        /// <summary>
        /// Stored as a double even though it counts places, and written into the Lua call as a
        /// numeric literal.
        /// </summary>
        public static readonly DependencyProperty DecimalPlacesProperty = DependencyProperty.Register("DecimalPlaces", typeof(double), typeof(NumericOpExpressionAction), new PropertyMetadata(0.0));

        public NumericOpType Type
        {
            get { return (NumericOpType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public NumericOpRound Round
        {
            get { return (NumericOpRound)GetValue(RoundProperty); }
            set { SetValue(RoundProperty, value); }
        }

        public double DecimalPlaces
        {
            get { return (double)GetValue(DecimalPlacesProperty); }
            set { SetValue(DecimalPlacesProperty, value); }
        }

        /// <summary>
        /// Always a number, so parents that compare value types see double whatever the children
        /// are.
        /// </summary>
        Type IExpressionAction.ExpressionValueType
        {
            get { return typeof(double); }
        }

        static NumericOpExpressionAction()
        {
            ActionBase.NamePropertyKey.OverrideMetadata(typeof(NumericOpExpressionAction), new PropertyMetadata(WherigoActionsRes.NumericOpExpression));
        }

        protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);
            WigoHelpers.ValidateBinary(this, validationErrors, false);
            WigoHelpers.ValidateNumeric(this, validationErrors);
        }

        public override bool CanAddAction(LorroRex.Diagrams.ActionBase action)
        {
            return action is IExpressionAction;
        }

        /// <summary>
        /// Suggests a number to every child slot, whichever child asks.
        /// </summary>
        Type ISuggestActionValueType.GetSuggestedValueType(ActionBase action)
        {
            return typeof(double);
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue<NumericOpType>("Type", Type);
            info.AddValue<NumericOpRound>("Round", Round);
            info.AddValue<double>("DecimalPlaces", DecimalPlaces);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            // Type is read without a fallback, while Round and DecimalPlaces are given their
            // current values as the fallback.
            Type = info.GetValue<NumericOpType>("Type");
            Round = info.GetValue<NumericOpRound>("Round", Round);
            DecimalPlaces = info.GetValue<double>("DecimalPlaces", DecimalPlaces);
        }

        /// <summary>
        /// Maps the operator enum one to one. A value outside these six throws ArgumentException.
        /// </summary>
        internal LuaBinaryOperator GetLuaBinaryOperator()
        {
            switch (this.Type)
            {
                case NumericOpType.Add:
                    return LuaBinaryOperator.Add;
                case NumericOpType.Divide:
                    return LuaBinaryOperator.Divide;
                case NumericOpType.Exponentiate:
                    return LuaBinaryOperator.Exponentiate;
                case NumericOpType.Modulo:
                    return LuaBinaryOperator.Modulo;
                case NumericOpType.Multiply:
                    return LuaBinaryOperator.Multiply;
                case NumericOpType.Subtract:
                    return LuaBinaryOperator.Subtract;
            }

            throw new ArgumentException("Type");
        }

        public LuaExpression GetLuaExpression(WigoLuaExportContext context)
        {
            // For example, a numeric child 2 and a string-valued child s with Type Subtract give 2
            // - tonumber(s). Adding a third numeric child 4 gives (2 - tonumber(s)) - 4.
            LuaExpression exp = LuaExportHelper.BinaryCombine(GetLuaBinaryOperator(), base.GetEnabledActions(), x => LuaExportHelper.Convert(context, x, typeof(double)));
            switch (this.Round)
            {
                case NumericOpRound.None:
                    return exp;
                case NumericOpRound.Down:
                    // Each rounding mode passes the fold and DecimalPlaces to the matching _Urwigo
                    // function; Round with DecimalPlaces 2, for example, emits _Urwigo.Round(exp,
                    // 2). An unknown mode throws ArgumentException.
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Floor")), null, exp, new LuaValueExpression(DecimalPlaces));
                case NumericOpRound.Up:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Ceil")), null, exp, new LuaValueExpression(DecimalPlaces));
                case NumericOpRound.Round:
                    return new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Round")), null, exp, new LuaValueExpression(DecimalPlaces));
                default:
                    throw new ArgumentException("Round");
            }
        }
    }
}
