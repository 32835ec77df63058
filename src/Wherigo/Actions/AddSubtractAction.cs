/*
 * Diagram action that changes a numeric variable by a fixed amount. Left holds a container for the
 * target expression reference, and Right holds the number to add. Validation requires an enabled
 * target that is writable and numeric. Lua export emits an assignment of the target to itself plus
 * Right, so subtraction happens only through a negative Right.
 */
using System.Windows;
using System.Windows.Controls;
using LorroRex.Diagrams;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.LuaParser.Dom;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public class AddSubtractAction : WigoActionBase, IStatementAction
    {
        /// <summary>
        /// Registered read-only so that only this class can replace the container; outside code can
        /// only change its content.
        /// </summary>
        private static readonly DependencyPropertyKey LeftPropertyKey;
        public static readonly DependencyProperty LeftProperty;
        public static readonly DependencyProperty RightProperty;

        public IExpressionReferenceAction LeftContent
        {
            // The cast fails if the container holds content that is not an expression reference.
            get { return (IExpressionReferenceAction)Left.Content; }
            set { Left.Content = value; }
        }

        public ExpressionReferenceContainerAction Left
        {
            get { return (ExpressionReferenceContainerAction)GetValue(LeftProperty); }
            private set { SetValue(LeftPropertyKey, value); }
        }

        public double Right
        {
            get { return (double)GetValue(RightProperty); }
            set { SetValue(RightProperty, value); }
        }

        static AddSubtractAction()
        {
            LeftPropertyKey = DependencyProperty.RegisterReadOnly("Left", typeof(ExpressionReferenceContainerAction), typeof(AddSubtractAction), new PropertyMetadata(null));
            LeftProperty = LeftPropertyKey.DependencyProperty;

            // The default is written as a double because WPF rejects a default value whose type
            // differs from the property type.
            RightProperty = DependencyProperty.Register("Right", typeof(double), typeof(AddSubtractAction), new PropertyMetadata((double)1));

            // Gives this action type its own localized default name.
            NamePropertyKey.OverrideMetadata(typeof(AddSubtractAction), new PropertyMetadata(WherigoActionsRes.AddSubtract));
        }

        public AddSubtractAction()
        {
            Left = new ExpressionReferenceContainerAction();
            // Setting the parent ties the container to this action, which owns it.
            Left.SetParent(this);
        }

        protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);
            // The container is validated before its content is examined.
            Left.Validate(context);

            if (!Left.HasEnabledContent)
                validationErrors.Add(WherigoActionsRes.AddSubtract_ExpressionSet);
            else
            {
                // At most one of these errors is added; a read-only target is reported ahead of a
                // non-numeric one.
                if (LeftContent.IsReadonly)
                    validationErrors.Add(WherigoActionsRes.Set_LeftReadonly);
                else if (LeftContent.ExpressionValueType != typeof(double))
                    validationErrors.Add(WherigoActionsRes.AddSubtract_Numeric);
            }

        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);

            info.AddValue<IExpressionReferenceAction>("LeftContent", LeftContent);
            info.AddValue<double>("Right", Right);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);

            // This assigns through the container that the constructor created, so Left itself is
            // never replaced when loading.
            LeftContent = info.GetValue<IExpressionReferenceAction>("LeftContent");
            Right = info.GetValue<double>("Right");
        }

        public void LuaExport(WigoLuaExportContext context)
        {
            // With Right = -2 this emits x = x + -2. The target expression is built twice, once
            // for each side of the assignment.
            context.Statements.Add(
                new LuaAssignmentStatement(
                    LeftContent.GetLuaExpression(context),
                    new LuaBinaryExpression(
                        LeftContent.GetLuaExpression(context),
                        LuaBinaryOperator.Add,
                        new LuaValueExpression(Right)
                    )
                )
            );
        }
    }
}
