/*
 * Expression that refers to one WigoObjectBase dropped onto the diagram. Changing Target moves a
 * weak removal listener to the new object, and a removal event removes this whole action. The
 * value type is the variable's ClrType for variables and the object's CLR type otherwise. Export
 * and validation are handed to the export context and to the target, and through
 * IDelegatedProperties the target supplies this action's properties.
 */
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Wpf;
using LorroRex.Urwigo.Localization;
using System;
using System.Windows;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Represents an object as an drag'n drop action. 
  /// </summary>
  public class ObjectExpressionAction : WigoActionBase, IExpressionAction, IDelegatedProperties
  {
    /// <summary>Object referred to.</summary>
    public static readonly DependencyProperty TargetProperty =
        DependencyProperty.Register("Target", typeof(WigoObjectBase), typeof(ObjectExpressionAction), 
        new PropertyMetadata(null, OnTargetChanged));

    private static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Undo is recorded before the listeners are moved.
      UndoManager.DependencyPropertyChanged(d, e);

      ObjectExpressionAction action = (ObjectExpressionAction)d;
      // The listener moves from the old target to the new one, so only the current target can
      // remove this action.
      if (e.OldValue != null)
      {
        WigoObjectRemovedEventManager.RemoveListener((WigoObjectBase)e.OldValue, action);
      }
      if (e.NewValue != null)
      {
        WigoObjectRemovedEventManager.AddListener((WigoObjectBase)e.NewValue, action);
      }
    }

    ///<inherit/>
    public override void XWrite(XSerializationInfo info)
    {
      base.XWrite(info);
      info.AddValue<WigoObjectBase>("Target", Target);
    }

    ///<inherit/>
    public override void XRead(XSerializationInfo info)
    {
      base.XRead(info);
      // Setting Target here also runs OnTargetChanged, so a loaded action listens to its object.
      Target = info.GetValue<WigoObjectBase>("Target");
    }

    ///<summary>Object referred to.</summary>
    public WigoObjectBase Target
    {
      get { return (WigoObjectBase)GetValue(TargetProperty); }
      set { SetValue(TargetProperty, value); }
    }

    ///<inherit/>
    protected override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
    {
      bool ret = base.ReceiveWeakEvent(managerType, sender, e);

      if (managerType == typeof(WigoObjectRemovedEventManager))
      {
        // Removes the whole action rather than clearing Target, unlike MessageActionBase, which
        // only clears its Media.
        Remove();
        return true;
      }
      return ret;
    }

    ///<implicitinherit/>
    Type IExpressionAction.ExpressionValueType
    {
      get 
      {
        WigoObjectBase target = Target;
        if (target != null)
        {
          // A variable reports the type it stores; any other object reports its own runtime class.
          if (target is WigoVariable) return ((WigoVariable)target).ClrType;
          return target.GetType();
        }
        // Null when no target is set.
        return null;
      }
    }

    ///<inherit/>
    public LuaExpression GetLuaExpression(WigoLuaExportContext context)
    {
      // Lets the export context decide how the target is written in Lua.
      return context.GetExpression(Target);
    }

    ///<inherit/>
    protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
    {
      base.ValidateOverride(context, validationErrors);
      // A null target adds no error here.
      if (Target != null)
      {
        // The target object checks whether it may be referenced from this position.
        Target.ValidateActionReference(this, context, validationErrors);
      }
    }

    object IDelegatedProperties.PropertiesTarget
    {
      // Returns the target object, which may be null.
      get { return Target; }
    }
  }
}
