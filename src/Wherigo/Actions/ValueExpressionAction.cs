/*
 * Holds a single literal value or a reference to a WigoObjectBase. It is exported as a Lua literal
 * or as the object's Lua name. While it references an object, it listens weakly for that object's
 * removal, and when the removal arrives it clears the value and removes itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class ValueExpressionAction : WigoActionBase, IExpressionAction {

		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",typeof(object),typeof(ValueExpressionAction),new PropertyMetadata(null,OnValueChanged));

		public object Value {
			get {
				return GetValue(ValueExpressionAction.ValueProperty);
			}
			set {
				SetValue(ValueExpressionAction.ValueProperty,value);
			}
		}

		Type IExpressionAction.ExpressionValueType {
			get {
				object value = Value;
				// The type is the runtime type of the stored value, and null when there is no
				// value.
				return (value != null) ? value.GetType() : null;
			}
		}

		static ValueExpressionAction()
		{
			ActionBase.NamePropertyKey.OverrideMetadata(typeof(ValueExpressionAction),new PropertyMetadata(WherigoActionsRes.ValueExpression));
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<object>("Value",Value);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			Value = info.GetValue<object>("Value");
		}

		private static void OnValueChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
		{
			UndoManager.DependencyPropertyChanged(d,e);
			ValueExpressionAction valueExpressionAction = (ValueExpressionAction)d;
			// Moves the weak listener from the old referenced object to the new one, so only the
			// current object can trigger removal.
			if (e.OldValue is WigoObjectBase) {
				WigoObjectRemovedEventManager.RemoveListener((WigoObjectBase)e.OldValue,valueExpressionAction);
			}
			if (e.NewValue is WigoObjectBase) {
				WigoObjectRemovedEventManager.AddListener((WigoObjectBase)e.NewValue,valueExpressionAction);
			}
		}

		protected override bool ReceiveWeakEvent(Type managerType,object sender,EventArgs e)
		{
			bool result = base.ReceiveWeakEvent(managerType,sender,e);
			if (managerType == typeof(WigoObjectRemovedEventManager)) {
				// Clearing Value runs OnValueChanged, which unsubscribes from the removed object,
				// before this action removes itself.
				Value = null;
				base.Remove();
				return true;
			}
			return result;
		}

		public LuaExpression GetLuaExpression(WigoLuaExportContext context)
		{
			object value = Value;
			// Object references are exported by name through the context, and any other value as a
			// literal.
			if (value is WigoObjectBase) {
				return context.GetName((WigoObjectBase)value);
			}
			return context.GetValue(value);
		}

	}
}
