/*
 * Holds a single expression action as the child slot of another action and keeps the child's
 * parent link and Removed subscription in step with the Content dependency property. Adding goes
 * through CanAddAction and AddAction, and both are filtered by the overridable IsExpressionValid.
 * Every change to Content runs OnContentChanged, which records undo, rewires the old and new child
 * and raises ContentChanged. The generic subclass narrows the slot to object expressions whose
 * target is a T and exposes that target.
 */
using System;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Urwigo.Localization;
using System.Windows;
using LorroRex.Wpf;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using System.Windows.Controls;
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public class ExpressionContainerAction : WigoCompositeActionBase, ISuggestActionValueType
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(IExpressionAction), typeof(ExpressionContainerAction), new PropertyMetadata(null, OnContentChanged));
        public static readonly DependencyProperty EmptyTextProperty = DependencyProperty.Register("EmptyText", typeof(string), typeof(ExpressionContainerAction), new PropertyMetadata(WherigoActionsRes.ExpressionContainer_DragExpressionHere));

        /// <summary>
        /// False for an empty slot or a disabled child, so callers can treat both cases alike
        /// before reading the child.
        /// </summary>
        public bool HasEnabledContent
        {
            get { return Content != null && ((LorroRex.Diagrams.ActionBase)Content).Enabled; }
        }

        public IExpressionAction Content
        {
            get { return (IExpressionAction)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public string EmptyText
        {
            get { return (string)GetValue(EmptyTextProperty); }
            set { SetValue(EmptyTextProperty, value); }
        }

        protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);

            if (Content != null)
                ((LorroRex.Diagrams.ActionBase)Content).Validate(context);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);

        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
        }

        public override bool CanRemove
        {
            get { return false; }
        }

        public override bool CanDisable
        {
            get { return false; }
        }

        /// <summary>
        /// The base rule accepts any expression, including null. Subclasses narrow it, and both
        /// AddAction and the Content change callback consult it.
        /// </summary>
        protected virtual bool IsExpressionValid(IExpressionAction action)
        {
            return true;
        }

        public override bool CanAddAction(LorroRex.Diagrams.ActionBase action)
        {
            if (action is IExpressionAction && IsExpressionValid((IExpressionAction)action))
                return true;
            else
                return false;
        }

        /// <summary>
        /// CanAddAction must be checked first: an action that is not an IExpressionAction fails at
        /// the cast with InvalidCastException before validation runs.
        /// </summary>
        public override void AddAction(LorroRex.Diagrams.ActionBase action)
        {
            if (IsExpressionValid((IExpressionAction)action))
                Content = (IExpressionAction)action;
            else
                throw new ArgumentException("Invalid argument");
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ExpressionContainerAction container = (ExpressionContainerAction)d;
            // This runs on every Content change, so a rejected expression raises ArgumentException
            // even when Content is set directly rather than through AddAction.
            if (!container.IsExpressionValid((IExpressionAction)e.NewValue))
                throw new ArgumentException("Expression is not valid for this instance");

            UndoManager.DependencyPropertyChanged(d, e);

            // The previous child is unhooked and detached first, so it no longer empties this slot
            // when it is removed elsewhere.
            if (e.OldValue != null)
            {
                ActionBase prev = (ActionBase)e.OldValue;
                prev.Removed -= container.OnContentRemoved;
                prev.SetParent(null);
            }
            if (e.NewValue != null)
            {
                ActionBase value = (ActionBase)e.NewValue;
                // Subscribing to Removed lets the slot empty itself when the child is deleted, and
                // SetParent makes the child report this container as its parent.
                value.Removed += container.OnContentRemoved;
                value.SetParent(container);
            }

            if (container.ContentChanged != null)
                container.ContentChanged(container, EventArgs.Empty);
        }

        private void OnContentRemoved(object sender, EventArgs e)
        {
            Content = null;
        }

        public event EventHandler ContentChanged;

        /// <summary>
        /// Decides no type itself: it asks its own parent, passing itself as the child, and returns
        /// null when the parent offers no suggestions.
        /// </summary>
        public Type GetSuggestedValueType(LorroRex.Diagrams.ActionBase action)
        {
            ISuggestActionValueType suggester = Parent as ISuggestActionValueType;
            return (suggester != null) ? suggester.GetSuggestedValueType(this) : null;
        }
    }

    public class ObjectExpressionContainerAction<T> : ExpressionContainerAction where T : class
    {
        public T Target
        {
            get
            {
                // The cast relies on IsExpressionValid having admitted only ObjectExpressionAction
                // values.
                ObjectExpressionAction expression = (ObjectExpressionAction)Content;
                return (expression == null) ? null : expression.Target as T;
            }
        }

        public ObjectExpressionContainerAction()
        {

        }

        public ObjectExpressionContainerAction(LorroRex.Diagrams.ActionBase parent)
        {
            SetParent(parent);
        }

        public ObjectExpressionContainerAction(LorroRex.Diagrams.ActionBase parent, string emptyText)
        {
            SetParent(parent);
            EmptyText = emptyText;
        }

        protected override bool IsExpressionValid(IExpressionAction action)
        {
            // Null is accepted so the slot can be emptied, as OnContentRemoved does.
            if (action == null) 
                return true;

            ObjectExpressionAction objectExpression = action as ObjectExpressionAction;
            return (objectExpression != null && objectExpression.Target is T);
        }
    }
}
