/*
 * Models a Wherigo timer: a type and a duration stored as dependency properties, plus start, stop
 * and tick event actions that the timer owns. These members pass through validation, name-keyed
 * serialization and a three-phase Lua export. The export emits a Wherigo.ZTimer constructor, then
 * property assignments, then OnStart, OnStop and OnTick handlers. WigoCurrentTimer stands for the
 * timer in the current context. It defaults to the cartridge's first timer and does not persist
 * the timer's own state.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Urwigo.Localization;
using LorroRex.Wpf;
using LorroRex.Wpf.Controls;
using LorroRex.Wpf.ObjectModel;

namespace LorroRex.Urwigo.Wherigo
{

public class WigoTimer : WigoObject
{
	private LorroRex.Urwigo.Wherigo.Actions.EventAction m_startAction;
	private LorroRex.Urwigo.Wherigo.Actions.EventAction m_stopAction;
	private LorroRex.Urwigo.Wherigo.Actions.EventAction m_tickAction;

	/// <summary>
	/// A new timer is a Countdown with a duration of 0.0.
	/// </summary>
	public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(WigoTimerType), typeof(WigoTimer), new PropertyMetadata(WigoTimerType.Countdown));
	public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(Double), typeof(WigoTimer), new PropertyMetadata(0.0));
	

	[WigoCodeProperty]
	public WigoTimerType Type {
		get { return (WigoTimerType) GetValue(TypeProperty); }
		set { SetValue(TypeProperty, value); }}

	[WigoCodeProperty]
	public Double Duration {
		get { return (Double) GetValue(DurationProperty); }
		set { SetValue(DurationProperty, value); }}

	public LorroRex.Urwigo.Wherigo.Actions.EventAction StartAction {
		get { return m_startAction; }
		// The field is assigned first, and then SetOwner links the action back to this timer under
		// a localized label.
		private set {
			m_startAction = value;
			value.SetOwner(this, WherigoRes.Timer_Start); }}
			
	public LorroRex.Urwigo.Wherigo.Actions.EventAction StopAction {
		get { return m_stopAction; }
		private set {
			m_stopAction = value;
			value.SetOwner(this, WherigoRes.Timer_Stop); }}
			
	public LorroRex.Urwigo.Wherigo.Actions.EventAction TickAction {
		get { return m_tickAction; }
		private set {
			m_tickAction = value;
			value.SetOwner(this, WherigoRes.Timer_Tick); }}

	public
	WigoTimer()
	{
		// Every timer starts with non-null actions. XRead may later replace them.
		StartAction = new LorroRex.Urwigo.Wherigo.Actions.EventAction();
		StopAction = new LorroRex.Urwigo.Wherigo.Actions.EventAction();
		TickAction = new LorroRex.Urwigo.Wherigo.Actions.EventAction();
	}

	public override
	void Validate(WigoValidationContext context)
	{
		base.Validate(context);

		context.ValidateAction(this, StartAction); 
		context.ValidateAction(this, StopAction); 
		context.ValidateAction(this, TickAction);
	}

	public override
	void XWrite(XSerializationInfo info)
	{
		base.XWrite(info);

		info.AddValue("Type", Type);
		info.AddValue("Duration", Duration);
		
		info.AddValue("StartAction", StartAction);
		info.AddValue("StopAction", StopAction);
		info.AddValue("TickAction", TickAction);
	}

	public override
	void XRead(XSerializationInfo info)
	{
		base.XRead(info);

		Type = info.GetValue<WigoTimerType>("Type");
		Duration = info.GetValue<Double>("Duration");
		
		// These assignments go through the private setters, so deserialized actions are re-owned
		// by this timer.
		StartAction = info.GetValue<LorroRex.Urwigo.Wherigo.Actions.EventAction>("StartAction");
		StopAction = info.GetValue<LorroRex.Urwigo.Wherigo.Actions.EventAction>("StopAction");
		TickAction = info.GetValue<LorroRex.Urwigo.Wherigo.Actions.EventAction>("TickAction");
	}

	public override
	void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
	{
		base.LuaExport(phase, context);

		switch (phase)
		{
		case WigoLuaExportPhase.Declaration:
			
			// The Declaration phase emits a call to Wherigo.ZTimer with the cartridge identifier
			// as its argument.
			context.AddConstructor(this, 
				new LuaFunctionCallExpression(
					new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("ZTimer")),
					null,
					context.CartridgeIdentifier));
			
			break;

		case WigoLuaExportPhase.Content:

			// Visible is always exported as true. Type is exported as its enum name, so Countdown
			// becomes the string "Countdown".
			context.AddSetProperty(this, "Visible", new LuaValueExpression(true));
			context.AddSetProperty(this, "Duration", new LuaValueExpression(Duration));
			context.AddSetProperty(this, "Type", new LuaValueExpression(Type.ToString()));

			break;

		case WigoLuaExportPhase.Functions:
			
			base.AddHandler(context, this, "OnStart", StartAction); 
			base.AddHandler(context, this, "OnStop", StopAction); 
			base.AddHandler(context, this, "OnTick", TickAction); 
			
			break;
		}
	}

	public override
	LuaExpression GetLuaPropertyExpression(WigoLuaExportContext context, PropertyDescriptor Property)
	{
		switch (Property.Name)
		{
		// Elapsed is not stored. It is computed in Lua as Duration minus Remaining, so a duration
		// of 60 with 45 remaining gives 15.
		case "Elapsed":
			
			return new LuaBinaryExpression(
				new LuaMemberExpression(context.GetExpression(this), new LuaName("Duration")),
				LuaBinaryOperator.Subtract,
				new LuaMemberExpression(context.GetExpression(this), new LuaName("Remaining")));
		}

		// Any other property falls back to the base mapping.
		return base.GetLuaPropertyExpression(context, Property);
	}


}

public class WigoCurrentTimer : WigoTimer, IPropertyEditorFilterTarget, IWigoCurrentObject
{

	static
	WigoCurrentTimer()
	{
		// Overrides the default Name for this type only. Plain timers are unaffected.
		NameProperty.OverrideMetadata(typeof(WigoCurrentTimer), new System.Windows.PropertyMetadata(WherigoRes.WigoTimerCurrent_Name));
	}

	public override
	void XRead(XSerializationInfo info)
	{
		// Replaces WigoTimer's override, so Type, Duration and the actions are never read for the
		// current timer.
		BaseXRead(info);
	}

	public override
	void XWrite(XSerializationInfo info)
	{
		BaseXWrite(info);
	}

	public WigoObjectBase GetDefaultValue(WigoCartridge cartridge)
	{
		// Returns null when the cartridge has no timers.
		return cartridge.Timers.FirstOrDefault();
	}

	public override
	void ValidateActionReference(LorroRex.Urwigo.Wherigo.Actions.WigoActionBase action, LorroRex.Diagrams.ActionValidationContext context, LorroRex.Diagrams.ActionValidationErrorCollection validationErrors)
	{
		base.ValidateActionReference(action, context, validationErrors);

		// Assumes the context is a WigoActionValidationContext. Any other context throws
		// InvalidCastException.
		var parentContext = ((WigoActionValidationContext) context).ParentContext;

		// A reference to the current timer is invalid when the cartridge defines no timers at all.
		if (parentContext.Cartridge.Timers.Count == 0)
			validationErrors.Add(WherigoRes.WigoCurrentTimer_NoTimers);
	}

	public override
	void Validate(WigoValidationContext context)
	{
		// Does not call base, so only the fixed identifier "currentTimer" is checked and the
		// actions are never validated.
		context.ValidateIdentifier(null, this, "currentTimer");
	}

	IList<PropertyDescriptor> IPropertyEditorFilterTarget.FilterProperties(IList<PropertyDescriptor> properties)
	{
		// Filtering is delegated to the helper shared by the current-object types.
		return WigoCurrentObject.FilterProperties(properties);
	}

}

}
