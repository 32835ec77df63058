/*
 * Implements a statement action that switches to one WigoScreen chosen by the user. Screen is a
 * dependency property that is saved under the key "Screen", checked in validation, and mapped by
 * GetScreenExpression to a Wherigo screen constant for LuaExport.
 */
using System;
using System.Data;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class ShowScreenAction : WigoActionBase, IStatementAction {

		/// <summary>
		/// Main is the default, so a new action shows the main screen until Screen is set.
		/// </summary>
		public static readonly DependencyProperty ScreenProperty = DependencyProperty.Register("Screen",typeof(WigoScreen),typeof(ShowScreenAction),new PropertyMetadata(WigoScreen.Main));

		public WigoScreen Screen {
			get {
				return (WigoScreen)GetValue(ShowScreenAction.ScreenProperty);
			}
			set {
				SetValue(ShowScreenAction.ScreenProperty,value);
			}
		}

		static ShowScreenAction()
		{
			ActionBase.NamePropertyKey.OverrideMetadata(typeof(ShowScreenAction),new PropertyMetadata(WherigoActionsRes.ShowScreen));
		}

		protected override void ValidateOverride(ActionValidationContext context,ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context,validationErrors);
			// The location screen is still exported, but validation reports ShowScreenProblems for
			// it.
			if (Screen == WigoScreen.Location) {
				validationErrors.Add(WherigoActionsRes.ShowScreenProblems,true);
			}
			WigoHelpers.ValidateOverlap(this,validationErrors);
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<WigoScreen>("Screen",Screen);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			// Reads the same key that XWrite writes, after the base fields, so the two methods
			// must stay in step.
			Screen = info.GetValue<WigoScreen>("Screen");
		}

		private LuaExpression GetScreenExpression()
		{
			switch (Screen) {
			case WigoScreen.Main:
				return new LuaMemberExpression(new LuaName("Wherigo"),new LuaName("MAINSCREEN"));
			case WigoScreen.Inventory:
				return new LuaMemberExpression(new LuaName("Wherigo"),new LuaName("INVENTORYSCREEN"));
			case WigoScreen.Item:
				return new LuaMemberExpression(new LuaName("Wherigo"),new LuaName("ITEMSCREEN"));
			case WigoScreen.Location:
				return new LuaMemberExpression(new LuaName("Wherigo"),new LuaName("LOCATIONSCREEN"));
			case WigoScreen.Task:
				return new LuaMemberExpression(new LuaName("Wherigo"),new LuaName("TASKSCREEN"));
			default:
				// Reached only for values outside the five handled members, so a new WigoScreen
				// member needs its own case here.
				throw new ArgumentException("Screen");
			}
		}

		public void LuaExport(WigoLuaExportContext context)
		{
			// For example, Task yields a call of Wherigo.ShowScreen whose argument is
			// Wherigo.TASKSCREEN.
			context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("Wherigo"),new LuaName("ShowScreen")),null,GetScreenExpression())));
		}
	}
}
