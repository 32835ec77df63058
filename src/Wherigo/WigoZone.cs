/*
 * Models a zone: a point polygon with distance and proximity ranges, a visibility mode, an active
 * flag and five event actions. The constructor creates empty actions and the point collection.
 * Each action setter binds its action to this zone with a localized label, so actions loaded by
 * XRead are rebound too. Lua export runs in phases: Declaration emits the Wherigo.Zone
 * constructor, Content sets the properties, and Functions wires each action together with the
 * matching cartridge-wide zone action. WigoCurrentZone, which export resolves through the
 * cartridge's CurrentZone, skips the zone-specific serialization and validation. It checks only
 * its identifier and defaults to the cartridge's first zone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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

public class WigoZone : WigoVisibleCommandableContainer, IWigoCommandable
{

	/// <summary>
	/// These fields back the action properties and are all assigned in the constructor.
	/// </summary>
	private LorroRex.Urwigo.Wherigo.Actions.EventAction m_enterAction;
	private LorroRex.Urwigo.Wherigo.Actions.EventAction m_exitAction;
	private LorroRex.Urwigo.Wherigo.Actions.EventAction m_distantAction;
	private LorroRex.Urwigo.Wherigo.Actions.EventAction m_proximityAction;
	private LorroRex.Urwigo.Wherigo.Actions.EventAction m_activeChangedAction;
	private WigoZonePointsCollection m_points;

	/// <summary>
	/// A null DistanceRange is allowed and is exported as -1 feet.
	/// </summary>
	public static readonly DependencyProperty DistanceRangeProperty = DependencyProperty.Register("DistanceRange", 
		typeof(WigoDistance?), typeof(WigoZone), 
		new PropertyMetadata(null, UndoManager.DependencyPropertyChanged));

	/// <summary>
	/// The proximity range defaults to 60 meters.
	/// </summary>
	public static readonly DependencyProperty ProximityRangeProperty = DependencyProperty.Register("ProximityRange", 
		typeof(WigoDistance), typeof(WigoZone), 
		new PropertyMetadata(new WigoDistance(60, WigoDistanceUnit.Meters), UndoManager.DependencyPropertyChanged));

	public static readonly DependencyProperty ShowObjectsProperty = DependencyProperty.Register("ShowObjects", 
		typeof(WigoZoneShowObjects), typeof(WigoZone), 
		new PropertyMetadata(WigoZoneShowObjects.OnEnter, UndoManager.DependencyPropertyChanged));

	/// <summary>
	/// Active and OriginalPoint have no change callback, so unlike the other properties their
	/// changes are not passed to UndoManager.DependencyPropertyChanged.
	/// </summary>
	public static readonly DependencyProperty ActiveProperty = DependencyProperty.Register("Active", 
		typeof(bool), typeof(WigoZone), 
		new PropertyMetadata(false));

	public static readonly DependencyProperty OriginalPointProperty = DependencyProperty.Register("OriginalPoint", 
		typeof(WigoCoordinate?), typeof(WigoZone), 
		new PropertyMetadata(null));



	public LorroRex.Urwigo.Wherigo.Actions.EventAction EnterAction {
		get { return m_enterAction; }
		// The private setters, used by the constructor and XRead, store the action and call
		// SetOwner with this zone and a localized label naming the event.
		private set {
			m_enterAction = value;
			value.SetOwner(this, WherigoRes.Zone_Enter); }}

	public LorroRex.Urwigo.Wherigo.Actions.EventAction ExitAction {
		get { return m_exitAction; }
		private set {
			m_exitAction = value;
			value.SetOwner(this, WherigoRes.Zone_Exit); }}

	public LorroRex.Urwigo.Wherigo.Actions.EventAction DistantAction {
		get { return m_distantAction; }
		private set {
			m_distantAction = value;
			value.SetOwner(this, WherigoRes.Zone_Distant); }}

	public LorroRex.Urwigo.Wherigo.Actions.EventAction ProximityAction { 
		get { return m_proximityAction; }
		private set {
			m_proximityAction = value;
			value.SetOwner(this, WherigoRes.Zone_Proximity); }}

	public LorroRex.Urwigo.Wherigo.Actions.EventAction ActiveChangedAction {
		get { return m_activeChangedAction; }
		private set {
			m_activeChangedAction = value;
			value.SetOwner(this, WherigoRes.Zone_ActiveChanged); }}

	[WigoCodeProperty]
	public WigoDistance? DistanceRange {
		get { return (WigoDistance?) GetValue(DistanceRangeProperty); }
		set { SetValue(DistanceRangeProperty, value); }}

	[WigoCodeProperty]
	public WigoDistance ProximityRange {
		get { return (WigoDistance) GetValue(ProximityRangeProperty); }
		set { SetValue(ProximityRangeProperty, value); }}

	[WigoCodeProperty]
	public WigoZoneShowObjects ShowObjects {
		get { return (WigoZoneShowObjects) GetValue(ShowObjectsProperty); }
		set { SetValue(ShowObjectsProperty, value); }}

	[WigoCodeProperty]
	public Boolean Active {
		get { return (Boolean) GetValue(ActiveProperty); }
		set { SetValue(ActiveProperty, value); }}

	public WigoCoordinate? OriginalPoint
	{
		get { return (WigoCoordinate?) GetValue(OriginalPointProperty); }
		set { SetValue(OriginalPointProperty, value); }
	}

	public WigoZonePointsCollection Points
	{
		get { return m_points; }
	}

	public
	WigoZone()
	{
		EnterAction = new LorroRex.Urwigo.Wherigo.Actions.EventAction();
		ExitAction = new LorroRex.Urwigo.Wherigo.Actions.EventAction();
		DistantAction = new LorroRex.Urwigo.Wherigo.Actions.EventAction();
		ProximityAction = new LorroRex.Urwigo.Wherigo.Actions.EventAction();
		ActiveChangedAction = new LorroRex.Urwigo.Wherigo.Actions.EventAction();
		
		m_points = new WigoZonePointsCollection();
	}

	public override
	void Validate(WigoValidationContext context)
	{
		base.Validate(context);

		context.ValidateAction(this, EnterAction);
		context.ValidateAction(this, ExitAction);
		context.ValidateAction(this, DistantAction);
		context.ValidateAction(this, ProximityAction);
		context.ValidateAction(this, ActiveChangedAction);

		// A polygon needs at least three points, so the error is attached to the "Points"
		// property.
		if (m_points.Count < 3)
			context.AddError(this, WherigoRes.Zone_MinimumPoints, false, "Points");
	}

	public override
	void XWrite(XSerializationInfo info)
	{
		base.XWrite(info);
		// Commands are written right after the base data, and XRead reads them back at the same
		// point.
		XWriteCommands(info);

		info.AddValue("DistanceRange", DistanceRange);
		info.AddValue("ProximityRange", ProximityRange);
		info.AddValue("ShowObjects", ShowObjects);
		info.AddValue("Active", Active);
		
		info.AddValue("OriginalPoint", OriginalPoint);
		info.AddValues("Points", Points);
		
		info.AddValue("EnterAction", EnterAction);
		info.AddValue("ExitAction", ExitAction);
		info.AddValue("DistantAction", DistantAction);
		info.AddValue("ProximityAction", ProximityAction);
		info.AddValue("ActiveChangedAction", ActiveChangedAction);
	}

	public override
	void XRead(XSerializationInfo info)
	{
		base.XRead(info);
		XReadCommands(info);

		DistanceRange = info.GetValue<WigoDistance?>("DistanceRange");
		ProximityRange = info.GetValue<WigoDistance>("ProximityRange");
		ShowObjects = info.GetValue<WigoZoneShowObjects>("ShowObjects");
		Active = info.GetValue<Boolean>("Active");
		
		OriginalPoint = info.GetValue<WigoCoordinate?>("OriginalPoint");
		// AddRange appends to the collection made in the constructor, which is empty for a freshly
		// created zone.
		Points.AddRange(info.GetValues("Points"));
		
		// Assigning through the private setters rebinds each loaded action to this zone.
		EnterAction = info.GetValue<LorroRex.Urwigo.Wherigo.Actions.EventAction>("EnterAction");
		ExitAction = info.GetValue<LorroRex.Urwigo.Wherigo.Actions.EventAction>("ExitAction");
		DistantAction = info.GetValue<LorroRex.Urwigo.Wherigo.Actions.EventAction>("DistantAction");
		ProximityAction = info.GetValue<LorroRex.Urwigo.Wherigo.Actions.EventAction>("ProximityAction");
		ActiveChangedAction = info.GetValue<LorroRex.Urwigo.Wherigo.Actions.EventAction>("ActiveChangedAction");
	}

	/// <summary>
	/// Computes the plain arithmetic mean of the points' latitudes and longitudes. For example,
	/// (0,0), (0,2) and (2,0) give about (0.667, 0.667). With no points, both sums are 0 and are
	/// divided by 0, which yields NaN for doubles.
	/// </summary>
	private
	WigoCoordinate ComputeOriginalPoint()
	{
		double latitude = 0;
		double longitude = 0;

		foreach (var point in m_points)
		{
			latitude += point.Latitude;
			longitude += point.Longitude;
		}

		return new WigoCoordinate(latitude / m_points.Count, longitude / m_points.Count);
	}

	protected override
	IWigoObjectBase GetCurrentObjectInstance(WigoLuaExportContext context)
	{
		// References to the current-object instance of a zone resolve to the cartridge's
		// CurrentZone.
		return context.Cartridge.CurrentZone;
	}

	public override
	void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
	{
		// The base export runs first for every phase before the zone-specific output below.
		base.LuaExport(phase, context);

		switch (phase)
		{
		case WigoLuaExportPhase.Declaration:

			// Emits Wherigo.Zone called with the cartridge identifier and registers it as this
			// zone's constructor.
			context.AddConstructor(this, 
				new LuaFunctionCallExpression(
					new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("Zone")),
					null,
					context.CartridgeIdentifier));

			break;

		case WigoLuaExportPhase.Content:

			// The substituted value is kept in a local so that the DistanceRangeUOM written below
			// reports the same unit, Feet, when the range is null.
			var distanceRange = DistanceRange ?? new WigoDistance(-1, WigoDistanceUnit.Feet);

			context.AddSetProperty(this, "DistanceRange", distanceRange.GetLuaExpression());
			context.AddSetProperty(this, "ShowObjects", new LuaValueExpression(ShowObjects.ToString()));
			context.AddSetProperty(this, "ProximityRange", ProximityRange.GetLuaExpression());
			context.AddSetProperty(this, "AllowSetPositionTo", new LuaValueExpression(false));
			context.AddSetProperty(this, "Active", new LuaValueExpression(Active));

			context.AddSetProperty(this, "Points", new LuaTableConstructorExpression(
				Points.Select(point => point.GetLuaExpression())));

			// An explicit OriginalPoint wins; otherwise the centroid of the points is computed at
			// export time.
			context.AddSetProperty(this, "OriginalPoint", (OriginalPoint ?? ComputeOriginalPoint()).GetLuaExpression());

			context.AddSetProperty(this, "DistanceRangeUOM", new LuaValueExpression(distanceRange.Unit.ToString()));
			context.AddSetProperty(this, "ProximityRangeUOM", new LuaValueExpression(ProximityRange.Unit.ToString()));
			context.AddSetProperty(this, "OutOfRangeName", new LuaValueExpression(""));
			context.AddSetProperty(this, "InRangeName", new LuaValueExpression(""));

			break;

		case WigoLuaExportPhase.Functions:

			// Each Lua event name is passed to the inherited AddHandler along with the zone's own
			// action and the cartridge's global action for that event.
			AddHandler(context, this, "OnEnter", EnterAction, context.Cartridge.GlobalZoneEnterAction); 
			AddHandler(context, this, "OnExit", ExitAction, context.Cartridge.GlobalZoneExitAction); 
			AddHandler(context, this, "OnProximity", ProximityAction, context.Cartridge.GlobalZoneProximityAction); 
			AddHandler(context, this, "OnDistant", DistantAction, context.Cartridge.GlobalZoneDistantAction); 
			AddHandler(context, this, "OnSetActive", ActiveChangedAction, context.Cartridge.GlobalZoneActiveChangedAction);

			break;
		}
	}


}

/// <summary>
/// Serialization is delegated to BaseXRead and BaseXWrite, skipping WigoZone's commands, ranges,
/// points and actions.
/// </summary>
public class WigoCurrentZone : WigoZone, IPropertyEditorFilterTarget, IWigoCurrentObject
{

	static
	WigoCurrentZone()
	{
		// Gives this type a localized default Name instead of the inherited one.
		NameProperty.OverrideMetadata(typeof(WigoCurrentZone), new System.Windows.PropertyMetadata(WherigoRes.WigoZoneCurrent_Name));
	}

	public override
	void XRead(XSerializationInfo info)
	{
		BaseXRead(info);
	}

	public override
	void XWrite(XSerializationInfo info)
	{
		BaseXWrite(info);
	}

	public override
	void ValidateActionReference(LorroRex.Urwigo.Wherigo.Actions.WigoActionBase action, LorroRex.Diagrams.ActionValidationContext context, LorroRex.Diagrams.ActionValidationErrorCollection validationErrors)
	{
		base.ValidateActionReference(action, context, validationErrors);

		// The cast assumes the validation context is a WigoActionValidationContext. A reference to
		// the current zone is reported as an error when the cartridge has no zones.
		var parentContext = ((WigoActionValidationContext) context).ParentContext;

		if (parentContext.Cartridge.Zones.Count == 0)
			validationErrors.Add(WherigoRes.WigoCurrentZone_NoZones);
	}

	public WigoObjectBase GetDefaultValue(WigoCartridge cartridge)
	{
		// Returns the cartridge's first zone, or null when it has none.
		return cartridge.Zones.FirstOrDefault();
	}

	public override
	void Validate(WigoValidationContext context)
	{
		// Base validation is not called, so the action and three-point checks are skipped and only
		// the identifier is checked against "currentZone".
		context.ValidateIdentifier(null, this, "currentZone");
	}

	IList<PropertyDescriptor> IPropertyEditorFilterTarget.FilterProperties(IList<PropertyDescriptor> properties)
	{
		// The property editor's list is filtered through the shared WigoCurrentObject helper.
		return WigoCurrentObject.FilterProperties(properties);
	}

	public
	WigoCurrentZone()
	{
	}

}

}
