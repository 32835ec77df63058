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

		public static readonly DependencyProperty BufferedProperty = DependencyProperty.Register("Buffered",typeof(bool),typeof(DialogAction),new PropertyMetadata((bool)false));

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
			ButtonClickedAction = new DoAction();
			ButtonClickedAction.SetParent(this);
		}

		protected override void ValidateOverride(ActionValidationContext context,ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context,validationErrors);
			WigoHelpers.ValidateOverlap(this,validationErrors);
			ButtonClickedAction.Validate(context);
			if (string.IsNullOrEmpty(Button1Text) && !string.IsNullOrEmpty(Button2Text)) {
				validationErrors.Add(WherigoActionsRes.Dialog_Button12);
			}
		}

		public override bool CanAddAction(ActionBase action)
		{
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
			if (info.ContainsValue("FinishedAction")) {
				ButtonClickedAction = info.GetValue<DoAction>("FinishedAction");
				ButtonClickedAction.SetParent(this);
			}
			if (info.ContainsValue("ButtonClickedAction")) {
				ButtonClickedAction = info.GetValue<DoAction>("ButtonClickedAction");
				ButtonClickedAction.SetParent(this);
			}
			Button1Text = info.GetValue<string>("Button1Text",Button1Text);
			Button2Text = info.GetValue<string>("Button2Text",Button2Text);
			Buffered = info.GetValue<bool>("Buffered",Buffered);
		}

		private LuaTableConstructorExpression CreateMesssagesTable(WigoLuaExportContext context)
		{
			LuaTableConstructorExpression luaTableConstructorExpression = new LuaTableConstructorExpression();
			foreach (DialogEntryAction item in GetEnabledActions()) {
				LuaTableConstructorExpression luaTableConstructorExpression2 = new LuaTableConstructorExpression();
				item.GetLuaTableFields(context,luaTableConstructorExpression2);
				luaTableConstructorExpression.Fields.Add(new LuaFieldObject(null,luaTableConstructorExpression2));
			}
			if (luaTableConstructorExpression.Fields.Count > 0) {
				LuaTableConstructorExpression luaTableConstructorExpression3 = (LuaTableConstructorExpression)luaTableConstructorExpression.Fields[luaTableConstructorExpression.Fields.Count - 1].Value;
				LuaTableConstructorExpression luaTableConstructorExpression4 = new LuaTableConstructorExpression();
				if (!string.IsNullOrEmpty(Button1Text)) {
					luaTableConstructorExpression4.Fields.Add((LuaExpression)null,context.GetValue(Button1Text));
				}
				if (!string.IsNullOrEmpty(Button2Text)) {
					luaTableConstructorExpression4.Fields.Add((LuaExpression)null,context.GetValue(Button2Text));
				}
				if (luaTableConstructorExpression4.Fields.Count > 0) {
					luaTableConstructorExpression3.Fields.Add(new LuaName("Buttons"),luaTableConstructorExpression4);
				}
			}
			return luaTableConstructorExpression;
		}

		public void LuaExport(WigoLuaExportContext context)
		{
			bool flag = ButtonClickedAction.Actions.Count != 0;
			if (!Buffered && !flag && string.IsNullOrEmpty(Button1Text) && string.IsNullOrEmpty(Button2Text)) {
				context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"),new LuaName("OldDialog")),null,CreateMesssagesTable(context))));
				return;
			}
			LuaFunctionExpression luaFunctionExpression;
			if (flag) {
				luaFunctionExpression = new LuaFunctionExpression();
				luaFunctionExpression.Parameters.Add("action");
				context.GetFunctionStatements(luaFunctionExpression.Statements,ButtonClickedAction.GetEnabledActions());
			} else {
				luaFunctionExpression = null;
			}
			IList<LuaStatement> statements = context.Statements;
			LuaExpression[] expressions = new LuaExpression[3];
			expressions[0] = new LuaValueExpression(Buffered);
			expressions[1] = CreateMesssagesTable(context);
			expressions[2] = (((LuaExpression)luaFunctionExpression) ?? new LuaValueExpression(null));
			statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"),new LuaName("Dialog")),null,expressions)));
		}

	}
}
