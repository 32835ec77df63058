/*
 * Base for actions that show a message made of one text expression and an optional media object.
 * Text is a child action: setting it records undo, re-parents the expression and watches it for
 * removal, and dropping an expression onto the action replaces Text. Media is watched through a
 * weak removal event and cleared when that event arrives. GetLuaTableFields writes Text, wrapped
 * in tostring when it is not a string, and Media into a Lua table constructor for subclasses to
 * export.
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
  /// Base class for actions that show message to player.
  /// </summary>
  public class MessageActionBase : WigoCompositeActionBase, ISuggestActionValueType
  {
    /// <summary>Text to show.</summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(IExpressionAction), typeof(MessageActionBase), new PropertyMetadata(null, OnTextChanged));
    /// <summary>Media to accompany message.</summary>
    public static readonly DependencyProperty MediaProperty = DependencyProperty.Register("Media", typeof(WigoMedia), typeof(MessageActionBase), new PropertyMetadata(null, OnMediaChanged));

    ///<inherit/>
    protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
    {
      base.ValidateOverride(context, validationErrors);

      // A missing or disabled text stops validation at once, so the later checks never see a null
      // Text.
      if (Text == null || !((ActionBase)Text).Enabled)
      {
        validationErrors.Add(WherigoActionsRes.MessageActionBase_SetText);
        return;
      }

      ((ActionBase)Text).Validate(context);
      // The text child is validated first, then its value type must be string.
      if (!Text.IsString())
      {
        validationErrors.Add(WherigoActionsRes.MessageActionBase_InvalidText);
        return;
      }

      // The length limit applies only to literal string values; computed texts are not measured.
      ValueExpressionAction expr = Text as ValueExpressionAction;
      if (expr != null && expr.Value is string)
      {
        string str = (string)expr.Value;
        // Measured after PreEncodeString, so a string that stays under 900 characters as typed can
        // still be flagged once encoded.
        if (str.PreEncodeString().Length > 900)
        {
          validationErrors.Add(WherigoActionsRes.MessageActionBase_TooLong, true);
        }
      }
    }

    ///<inherit/>
    public override void XWrite(XSerializationInfo info)
    {
      base.XWrite(info);

      // Saved under the keys "Text" and "Media", which XRead reads back.
      info.AddValue<IExpressionAction>("Text", Text);
      info.AddValue<WigoMedia>("Media", Media);
    }

    ///<inherit/>
    public override void XRead(XSerializationInfo info)
    {
      base.XRead(info);

      // Setting Text here runs OnTextChanged, which re-parents the loaded expression.
      Text = info.GetValue<IExpressionAction>("Text");
      Media = info.GetValue<WigoMedia>("Media");
    }

    ///<summary>Text to show.</summary>
    public IExpressionAction Text
    {
      get { return (IExpressionAction)GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    ///<summary>Media to accompany message.</summary>
    public WigoMedia Media
    {
      get { return (WigoMedia)GetValue(MediaProperty); }
      set { SetValue(MediaProperty, value); }
    }

    private static void OnMediaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Undo is recorded before the removal listeners are moved to the new media.
      UndoManager.DependencyPropertyChanged(d, e);

      MessageActionBase messageAction = (MessageActionBase)d;
      // Moves the weak listener from the old media to the new one, so only the current media can
      // clear this property.
      if (e.OldValue != null)
      {
        WigoObjectRemovedEventManager.RemoveListener((WigoObjectBase)e.OldValue, messageAction);
      }
      if (e.NewValue != null)
      {
        WigoObjectRemovedEventManager.AddListener((WigoObjectBase)e.NewValue, messageAction);
      }
    }

    ///<inherit/>
    protected override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
    {
      bool ret = base.ReceiveWeakEvent(managerType, sender, e);

      // Any event from this manager clears Media, whichever object sent it.
      if (managerType == typeof(WigoObjectRemovedEventManager))
      {
        Media = null;
        return true;
      }
      return ret;
    }

    ///<inherit/>
    public override bool CanAddAction(ActionBase action)
    {
      IExpressionAction expr = action as IExpressionAction;
      if (expr != null)
      {
        ObjectExpressionAction objExpr = action as ObjectExpressionAction;
        // Accepts any expression except an object expression whose target is not a variable; for
        // example, a dropped media object is rejected but a variable reference is accepted.
        if (objExpr == null || objExpr.Target is WigoVariable)
        {
          return true;
        }
      }

      return false;
    }

    ///<inherit/>
    public override void AddAction(ActionBase action)
    {
      if (CanAddAction(action))
      {
        // Replaces the current text instead of adding a second child; OnTextChanged detaches the
        // old one.
        Text = (IExpressionAction)action;
        return;
      }
      // Callers are expected to check CanAddAction first.
      throw new ArgumentException("Invalid argument");
    }

    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      MessageActionBase messageAction = (MessageActionBase)d;
      UndoManager.DependencyPropertyChanged(d, e);

      // The old expression is unsubscribed and un-parented, so it no longer reports to this
      // action.
      if (e.OldValue != null)
      {
        ActionBase oldAction = (ActionBase)e.OldValue;
        oldAction.Removed -= messageAction.OnTextExpressionRemoved;
        oldAction.SetParent(null);
      }

      // The new expression is subscribed to removal and parented here, so parent lookups made from
      // inside it find this message action.
      if (e.NewValue != null)
      {
        ActionBase newAction = (ActionBase)e.NewValue;
        newAction.Removed += messageAction.OnTextExpressionRemoved;
        newAction.SetParent(messageAction);
      }
    }

    private void OnTextExpressionRemoved(object sender, EventArgs e)
    {
      // Clearing Text runs OnTextChanged again, which detaches the removed expression.
      Text = null;
    }

    ///<inherit/>
    public Type GetSuggestedValueType(ActionBase action)
    {
      // Reference comparison: only the current Text child is steered towards string.
      if (action == Text)
      {
        return typeof(string);
      }
      return null;
    }

    /// <summary>Gets Lua expressions that represent each field of this context.</summary>
    /// <param name="context">Export context.</param>
    /// <param name="table">Resulting Lua table expression (usually passed to WigoFactory</param>
    public void GetLuaTableFields(WigoLuaExportContext context, LuaTableConstructorExpression table)
    {
      // Expects Text to be set; validation reports a missing text as an error.
      LuaExpression text = Text.GetLuaExpression(context);
      // Any other value type, including null, is wrapped as `tostring(expr)`; e.g. a number
      // variable n becomes `tostring(n)`.
      if (Text.ExpressionValueType != typeof(string))
      {
        text = new LuaFunctionCallExpression(new LuaName("tostring"), null, text);
      }
      table.Fields.Add(new LuaFieldObject(new LuaName("Text"), text));

      // The Media field is omitted when no media is set.
      if (Media != null)
      {
        table.Fields.Add(new LuaFieldObject(new LuaName("Media"), context.GetName(Media)));
      }
    }
  }
}
