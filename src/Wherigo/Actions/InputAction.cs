/*
 * Statement action that shows a WigoInput to the player. It owns one read-only container child,
 * created in the constructor, into which the input object is dragged. Validation requires that
 * container to hold enabled content. Only the container's content is serialized. Lua export emits
 * `_Urwigo.RunDialogs(function() Wherigo.GetInput(<input name>) end)`.
 */
using System;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Wpf;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions 
{
  /// <summary>
  /// Action that displays an input (i.e. gets the input and runs all dependent actions).
  /// </summary>
  public class InputAction : WigoActionBase, IStatementAction
  {
    /// <summary>
    /// Read-only registration, so only this class can replace the container; callers change its
    /// Content instead.
    /// </summary>
    private static readonly DependencyPropertyKey InputPropertyKey =
        DependencyProperty.RegisterReadOnly("Input", typeof(ObjectExpressionContainerAction<WigoInput>), typeof(InputAction), new PropertyMetadata(null));

    /// <summary>Expression to show.</summary>
    public static readonly DependencyProperty InputProperty = InputPropertyKey.DependencyProperty;

    static InputAction()
    {
      ActionBase.NamePropertyKey.OverrideMetadata(typeof(InputAction),
        new PropertyMetadata(WherigoActionsRes.Input));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InputAction"/> class.
    /// </summary>
    public InputAction()
    {
      // The container is created once per instance and never replaced; XRead only swaps its
      // Content.
      Input = new ObjectExpressionContainerAction<WigoInput>(this, WherigoActionsRes.Input_DragInputHere);
    }

    ///<inherit/>
    protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
    {
      base.ValidateOverride(context, validationErrors);

      // Shared overlap check for statements that show something to the player; its rules live in
      // WigoHelpers.
      WigoHelpers.ValidateOverlap(this, validationErrors);
      if (!Input.HasEnabledContent)
      {
        // Without enabled content there is no input to show, so this is reported as an error.
        validationErrors.Add(WherigoActionsRes.Input_InputSet);
        return;
      }
    }

    ///<inherit/>
    public override void XWrite(XSerializationInfo info)
    {
      base.XWrite(info);
      // Stores only the content expression, not the container, which the constructor rebuilds.
      info.AddValue<IExpressionAction>("InputContent", Input.Content);
    }

    ///<inherit/>
    public override void XRead(XSerializationInfo info)
    {
      base.XRead(info);
      // Puts the saved expression back into the container that the constructor already created.
      Input.Content = info.GetValue<IExpressionAction>("InputContent");
    }

    /// <summary>Expression to show.</summary>
    public ObjectExpressionContainerAction<WigoInput> Input
    {
      get { return (ObjectExpressionContainerAction<WigoInput>)GetValue(InputProperty); }
      private set { SetValue(InputPropertyKey, value); }
    }

    /// <summary>
    /// Builds the statement `Wherigo.GetInput(name)`, where the export context supplies the name
    /// under which the input target was exported.
    /// </summary>
    private LuaStatement CreateCallStatement(WigoLuaExportContext context)
    {
      LuaFunctionCallExpression call = new LuaFunctionCallExpression(
        new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("GetInput")),
        null, context.GetName(Input.Target)
      );
      return new LuaExpressionStatement(call);
    }

    ///<inherit/>
    public void LuaExport(WigoLuaExportContext context)
    {
      // The GetInput call is wrapped in an anonymous function passed to `_Urwigo.RunDialogs`
      // instead of being emitted directly.
      LuaFunctionCallExpression call = new LuaFunctionCallExpression(
        new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("RunDialogs")),
        null,
        new LuaFunctionExpression(CreateCallStatement(context))
        );
      // Adds a single statement to the current export block.
      context.Statements.Add(new LuaExpressionStatement(call));
    }
  }
}
