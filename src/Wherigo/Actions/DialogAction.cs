/*
 * Represents a dialog step whose enabled DialogEntryAction children each become one Lua message
 * table, with optional button texts, a Buffered flag and a nested DoAction that runs when a button
 * is clicked. LuaExport picks between two calls: a plain _Urwigo.OldDialog(messages) when the
 * dialog has no buttons, no click actions and is not buffered, or _Urwigo.Dialog(buffered,
 * messages, callback). CreateMessagesTable builds the messages for both paths. XWrite and XRead
 * save and restore the texts, the flag and the nested DoAction. Validation checks overlap, the
 * nested actions and the button order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class DialogAction : WigoCompositeAction, IStatementAction {

		public static readonly DependencyProperty Button1TextProperty = DependencyProperty.Register("Button1Text",typeof(string),typeof(DialogAction),new PropertyMetadata(null));

		public static readonly DependencyProperty Button2TextProperty = DependencyProperty.Register("Button2Text",typeof(string),typeof(DialogAction),new PropertyMetadata(null));

		public static readonly DependencyProperty BufferedProperty = DependencyProperty.Register("Buffered",typeof(bool),typeof(DialogAction),new PropertyMetadata(false));

		/// <summary>
		/// Read-only key: only this class can set ButtonClickedAction. The constructor and XRead
		/// set it to a DoAction parented to this dialog.
		/// </summary>
		private static readonly DependencyPropertyKey ButtonClickedActionPropertyKey = DependencyProperty.RegisterReadOnly("ButtonClickedAction",typeof(DoAction),typeof(DialogAction),new PropertyMetadata(null));

		public static readonly DependencyProperty ButtonClickedActionProperty = DialogAction.ButtonClickedActionPropertyKey.DependencyProperty;

		public string Button1Text {
			get {
				return (string)GetValue(DialogAction.Button1TextProperty);
			}
			set {
				SetValue(DialogAction.Button1TextProperty,value);
			}
		}

		public string Button2Text {
			get {
				return (string)GetValue(DialogAction.Button2TextProperty);
			}
			set {
				SetValue(DialogAction.Button2TextProperty,value);
			}
		}

		public bool Buffered {
			get {
				return (bool)GetValue(DialogAction.BufferedProperty);
			}
			set {
				SetValue(DialogAction.BufferedProperty,value);
			}
		}

		public DoAction ButtonClickedAction {
			get {
				return (DoAction)GetValue(DialogAction.ButtonClickedActionProperty);
			}
			private set {
				SetValue(DialogAction.ButtonClickedActionPropertyKey,value);
			}
		}

		static DialogAction()
		{
			ActionBase.NamePropertyKey.OverrideMetadata(typeof(DialogAction),new PropertyMetadata(WherigoActionsRes.Dialog));
		}

		public DialogAction()
		{
			// The nested DoAction is created up front and parented here, so the click actions
			// belong to this dialog and Validate and LuaExport have an instance to read.
			ButtonClickedAction = new DoAction();
			ButtonClickedAction.SetParent(this);
		}

		protected override void ValidateOverride(ActionValidationContext context,ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context,validationErrors);
			WigoHelpers.ValidateOverlap(this,validationErrors);
			ButtonClickedAction.Validate(context);
			// A second button on its own is rejected: if Button2Text is set while Button1Text is
			// empty, Dialog_Button12 is added.
			if (string.IsNullOrEmpty(Button1Text) && !string.IsNullOrEmpty(Button2Text)) {
				validationErrors.Add(WherigoActionsRes.Dialog_Button12);
			}
		}

		public override bool CanAddAction(ActionBase action)
		{
			// Only DialogEntryAction children are admitted. CreateMessagesTable iterates the
			// enabled children as that type.
			return action is DialogEntryAction;
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<string>("Button1Text",Button1Text);
			info.AddValue<string>("Button2Text",Button2Text);
			info.AddValue<DoAction>("ButtonClickedAction",ButtonClickedAction);
			info.AddValue<bool>("Buffered",Buffered);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			// Both keys are checked in turn. If a stream holds both FinishedAction and
			// ButtonClickedAction, the later ButtonClickedAction read wins. Each DoAction that is
			// read is reparented to this dialog.
			if (info.ContainsValue("FinishedAction")) {
				ButtonClickedAction = info.GetValue<DoAction>("FinishedAction");
				ButtonClickedAction.SetParent(this);
			}
			if (info.ContainsValue("ButtonClickedAction")) {
				ButtonClickedAction = info.GetValue<DoAction>("ButtonClickedAction");
				ButtonClickedAction.SetParent(this);
			}
			// The current value is passed as the fallback, so a key missing from the stream leaves
			// the property as it was.
			Button1Text = info.GetValue<string>("Button1Text",Button1Text);
			Button2Text = info.GetValue<string>("Button2Text",Button2Text);
			Buffered = info.GetValue<bool>("Buffered",Buffered);
		}

		/// <summary>
		/// Returns a positional Lua table with one sub-table per enabled entry, each filled by that
		/// entry. Example: two entries with Button1Text "OK" and Button2Text empty give
		/// {{...},{..., Buttons={"OK"}}}. Only the last message carries the buttons.
		/// </summary>
		private LuaTableConstructorExpression CreateMessagesTable(WigoLuaExportContext context)
		{
			LuaTableConstructorExpression messages = new LuaTableConstructorExpression();
			foreach (DialogEntryAction item in GetEnabledActions()) {
				LuaTableConstructorExpression message = new LuaTableConstructorExpression();
				item.GetLuaTableFields(context,message);
				messages.Fields.Add(new LuaFieldObject(null,message));
			}
			// With no enabled entries there is no last message, so the buttons are dropped and an
			// empty table is returned.
			if (messages.Fields.Count > 0) {
				LuaTableConstructorExpression lastMessage = (LuaTableConstructorExpression)messages.Fields[messages.Fields.Count - 1].Value;
				LuaTableConstructorExpression buttons = new LuaTableConstructorExpression();
				if (!string.IsNullOrEmpty(Button1Text)) {
					buttons.Fields.Add(null,context.GetValue(Button1Text));
				}
				if (!string.IsNullOrEmpty(Button2Text)) {
					buttons.Fields.Add(null,context.GetValue(Button2Text));
				}
				if (buttons.Fields.Count > 0) {
					lastMessage.Fields.Add(new LuaName("Buttons"),buttons);
				}
			}
			return messages;
		}

		public void LuaExport(WigoLuaExportContext context)
		{
			bool hasButtonActions = ButtonClickedAction.Actions.Count != 0;
			// Simplest case: when the dialog is not buffered, has no click actions and has no
			// button text, it emits only _Urwigo.OldDialog(messages) and returns.
			if (!Buffered && !hasButtonActions && string.IsNullOrEmpty(Button1Text) && string.IsNullOrEmpty(Button2Text)) {
				context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"),new LuaName("OldDialog")),null,CreateMessagesTable(context))));
				return;
			}
			LuaFunctionExpression callback;
			// The callback takes one parameter named action. Its body is built from the enabled
			// actions of ButtonClickedAction.
			if (hasButtonActions) {
				callback = new LuaFunctionExpression();
				callback.Parameters.Add("action");
				context.GetFunctionStatements(callback.Statements,ButtonClickedAction.GetEnabledActions());
			} else {
				callback = null;
			}
			IList<LuaStatement> statements = context.Statements;
			LuaExpression[] expressions = new LuaExpression[3];
			expressions[0] = new LuaValueExpression(Buffered);
			expressions[1] = CreateMessagesTable(context);
			// The third argument is always present: nil when there is no callback. This keeps
			// buffered, messages and callback in fixed positions in the _Urwigo.Dialog call.
			expressions[2] = ((LuaExpression)callback) ?? new LuaValueExpression(null);
			statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"),new LuaName("Dialog")),null,expressions)));
		}

	}
}
