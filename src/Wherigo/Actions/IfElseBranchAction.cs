/*
 * Represents one branch of an if/else chain kept in a parent IfElseAction's Actions collection. A
 * branch holds an optional condition expression plus ordered statement children. It labels itself
 * If or Else from its position and whether it has a condition. It recomputes that label when its
 * parent changes, when its condition changes, and, through a weak collection-changed listener,
 * when the parent's Actions collection changes. Dropped conditions go into the single Condition
 * slot and statements into the ordinary child list; on export a missing condition yields null and
 * a disabled one yields a literal true.
 */
using System;
using System.Collections.Specialized;
using System.Windows;

using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public class IfElseBranchAction : WigoCompositeAction
    {
        static IfElseBranchAction()
        {
            // Condition is a dependency property so every change passes through
            // OnConditionChanged, which records undo and reparents the expression.
            ConditionProperty = DependencyProperty.Register("Condition",
                                                            typeof(IExpressionAction),
                                                            typeof(IfElseBranchAction),
                                                            new PropertyMetadata(null, OnConditionChanged));
            NamePropertyKey.OverrideMetadata(typeof(IfElseBranchAction), new PropertyMetadata(WherigoActionsRes.IfElseBranch));
            // Overriding the parent metadata attaches OnParentChanged, so the collection listener
            // follows the branch when it moves between IfElseAction parents.
            ParentPropertyKey.OverrideMetadata(typeof(IfElseBranchAction), new PropertyMetadata(OnParentChanged));
        }

        private static void OnParentChanged(DependencyObject d,
                                            DependencyPropertyChangedEventArgs e)
        {
            var thisBranchAction = (IfElseBranchAction)d;
            // These casts assume any parent is an IfElseAction; a parent of another type would
            // throw InvalidCastException here.
            var oldParent = (IfElseAction)e.OldValue;
            var newParent = (IfElseAction)e.NewValue;

            if (oldParent != null)
            {
                // Detaching from the old collection stops its changes from relabelling a branch
                // that no longer belongs to it.
                CollectionChangedEventManager.RemoveListener(oldParent.Actions, (IWeakEventListener)d);
            }

            if (newParent != null)
            {
                CollectionChangedEventManager.AddListener(newParent.Actions, (IWeakEventListener)d);
            }

            thisBranchAction.RefreshName();
        }

        /// <summary>
        /// Any add, remove or move among the siblings can change whether this branch is last, so
        /// the name is recomputed; returns true when the event came from the parent's Actions,
        /// otherwise the base result.
        /// </summary>
        protected override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            bool result = base.ReceiveWeakEvent(managerType, sender, e);
            var parentAction = (IfElseAction)Parent;

            if (parentAction != null && managerType == typeof(CollectionChangedEventManager)
                && parentAction.Actions == sender)
            {
                RefreshName();
                return true;
            }

            return result;
        }

        /// <summary>
        /// Names the branch Else only when it is last in the parent's Actions and has no condition.
        /// For example, with three branches the one at index 2 with a null Condition becomes Else,
        /// while a conditionless branch at index 1 stays If. Without a parent the name is left
        /// unchanged.
        /// </summary>
        private void RefreshName()
        {
            var parentAction = (IfElseAction)Parent;
            if (parentAction != null)
            {
                int index = parentAction.Actions.IndexOf(this);
                if (index == parentAction.Actions.Count - 1 && Condition == null)
                {
                    Name = WherigoActionsRes.IfElseBranch_Else;
                }
                else
                {
                    Name = WherigoActionsRes.IfElseBranch_If;
                }
            }
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);

            info.AddValue("Condition", Condition);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);

            Condition = info.GetValue<IExpressionAction>("Condition");
        }

        /// <summary>
        /// A null condition is an error only when the branch is not last, matching the Else rule in
        /// RefreshName; a set condition must be logical when enabled, and is validated even when
        /// disabled.
        /// </summary>
        protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);

            if (Condition == null)
            {
                var parentAction = (IfElseAction) Parent;
                if (parentAction != null)
                {
                    int index = parentAction.Actions.IndexOf(this);
                    if (index != parentAction.Actions.Count - 1)
                    {
                        validationErrors.Add(WherigoActionsRes.IfElseBranch_MissingCondition);
                    }
                }
            }
            else
            {
                if (((ActionBase)Condition).Enabled && !WigoHelpers.IsLogic(Condition))
                {
                    validationErrors.Add(WherigoActionsRes.IfElseBranch_BooleanCondition, true);
                }
                ((ActionBase)Condition).Validate(context);
            }

        }

        /// <summary>
        /// Any expression except an object reference counts as a condition; object expressions fall
        /// through to the statement check in CanAddAction.
        /// </summary>
        private static bool IsCondition(ActionBase action)
        {
            return action is IExpressionAction && !(action is ObjectExpressionAction);
        }

        /// <summary>
        /// A second condition is refused while one is set; anything that is not a condition is
        /// accepted only if it is a statement.
        /// </summary>
        public override bool CanAddAction(ActionBase action)
        {
            if (IsCondition(action))
            {
                return Condition == null;
            }
            else
            {
                return action is IStatementAction;
            }
        }

        /// <summary>
        /// Conditions go into the single Condition slot rather than the ordered child list.
        /// </summary>
        public override bool ShouldAddOrdered(ActionBase action)
        {
            return !IsCondition(action);
        }

        public override void AddAction(ActionBase action)
        {
            if (IsCondition(action))
            {
                if (Condition != null)
                    throw new InvalidOperationException("Condition is already set");
                Condition = (IExpressionAction) action;
                return;
            }

            base.AddAction(action);
        }
        #region Condition

        public static readonly DependencyProperty ConditionProperty;
        public IExpressionAction Condition
        {
            get { return (IExpressionAction)GetValue(ConditionProperty); }
            set { SetValue(ConditionProperty, value); }
        }
        private static void OnConditionChanged(DependencyObject d, 
                                               DependencyPropertyChangedEventArgs e)
        {
            UndoManager.DependencyPropertyChanged(d, e);

            var This = (IfElseBranchAction)d;

            if (e.OldValue != null)
            {
                var oldAction = (ActionBase)e.OldValue;
                // Unsubscribing and clearing the old expression's parent keeps a replaced
                // condition from later nulling this branch when it is removed.
                oldAction.Removed -= This.OnConditionRemoved;
                oldAction.SetParent(null);
            }

            if (e.NewValue != null)
            {
                var newAction = (ActionBase)e.NewValue;
                newAction.Removed += This.OnConditionRemoved;
                newAction.SetParent(This);
            }

            // Setting or clearing a condition can switch the last branch between If and Else.
            This.RefreshName();
        }

        /// <summary>
        /// Runs when the condition expression removes itself; clearing Condition re-enters
        /// OnConditionChanged, which detaches it.
        /// </summary>
        private void OnConditionRemoved(object sender,
                                        EventArgs e)
        {
            Condition = null;
        }
        #endregion

        /// <summary>
        /// Null tells the caller this is the unconditional else; a disabled condition exports as
        /// literal true, so the branch runs as if the condition held.
        /// </summary>
        public LuaExpression GetLuaConditionExpression(WigoLuaExportContext context)
        {
            if (Condition == null)
            {
                return null;
            }
            else
            {
                if (!((ActionBase)Condition).Enabled)
                {
                    return new LuaValueExpression(true);
                }
                else
                {
                    return Condition.GetLuaExpression(context);
                }
            }
        }
    }
}
