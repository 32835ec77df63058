/*
 * Changes what a drag from the action designer carries. A function action contributes its inner
 * actions, an owner action is unwrapped recursively to the action it wraps, and anything else uses
 * the base behaviour.
 */
using System;
using System.Collections.Generic;
using LorroRex.Diagrams;
using Diag = LorroRex.Diagrams;
using LorroRex.Wpf.Controls;
using System.Windows;
using System.Windows.Controls;
using WigoActions = LorroRex.Urwigo.Wherigo.Actions;
namespace LorroRex.Urwigo.Controls
{
    public class WigoActionDesigner : ActionDesigner
    {
        protected override IEnumerable<ActionBase> CreateDragDataAction(ActionBase action)
        {
            if (action is WigoActions.FunctionAction)
                return ((WigoActions.FunctionAction)action).Actions;
            else if (action is WigoActions.OwnerAction)
                return CreateDragDataAction(((WigoActions.OwnerAction)action).Action);

            return base.CreateDragDataAction(action);
        }
    }
}
