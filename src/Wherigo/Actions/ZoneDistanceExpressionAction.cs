/*
 * Expression that tests or measures the player's position relative to a zone. The zone comes from
 * a container action created in the constructor, into which a zone reference is dropped. Distance
 * selects either a zone-state comparison producing a boolean or a numeric distance in the chosen
 * Units. Lua export builds either a State equality test or a VectorToPoint call from the player's
 * location to the zone's OriginalPoint, read in a unit abbreviation. Validation requires enabled
 * zone content.
 */
using System;
using System.Windows;

using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    #region public class ZoneDistanceExpressionAction : WigoActionBase, IExpressionAction
    public class ZoneDistanceExpressionAction : WigoActionBase, IExpressionAction
    {
        private static readonly DependencyPropertyKey ZonePropertyKey;
        public static readonly DependencyProperty ZoneProperty;
        public static readonly DependencyProperty DistanceProperty;
        public static readonly DependencyProperty UnitsProperty;

        static ZoneDistanceExpressionAction()
        {
            // Zone is read-only to callers: only the constructor sets the container, through the
            // private key.
            ZonePropertyKey = DependencyProperty.RegisterReadOnly("Zone",
                                                                  typeof(ObjectExpressionContainerAction<WigoZone>),
                                                                  typeof(ZoneDistanceExpressionAction),
                                                                  new PropertyMetadata(null));
            ZoneProperty = ZonePropertyKey.DependencyProperty;
            // New actions default to the Proximity state and to feet.
            DistanceProperty = DependencyProperty.Register("Distance", typeof(WigoZoneDistance), typeof(ZoneDistanceExpressionAction), new PropertyMetadata(WigoZoneDistance.Proximity));
            UnitsProperty = DependencyProperty.Register("Units", typeof(WigoDistanceUnit), typeof(ZoneDistanceExpressionAction), new PropertyMetadata(WigoDistanceUnit.Feet));

            NamePropertyKey.OverrideMetadata(typeof(ZoneDistanceExpressionAction), new PropertyMetadata(WherigoActionsRes.ZoneDistanceExpression));
        }

        #region Zone

        public ObjectExpressionContainerAction<WigoZone> Zone
        {
            get { return (ObjectExpressionContainerAction<WigoZone>)GetValue(ZoneProperty); }
            private set { SetValue(ZonePropertyKey, value); }
        }
        #endregion

        #region Distance

        public WigoZoneDistance Distance
        {
            get { return (WigoZoneDistance)GetValue(DistanceProperty); }
            set { SetValue(DistanceProperty, value); }
        }
        #endregion

        #region Units

        public WigoDistanceUnit Units
        {
            get { return (WigoDistanceUnit)GetValue(UnitsProperty); }
            set { SetValue(UnitsProperty, value); }
        }
        #endregion

        #region IExpressionAction Members

        /// <summary>
        /// Value means a numeric distance, so double; every other Distance is a state test and
        /// yields bool, e.g. Inside gives bool.
        /// </summary>
        public Type ExpressionValueType
        {
            get
            {
                if (Distance == WigoZoneDistance.Value)
                {
                    return typeof(double);
                }
                else
                {
                    return typeof(bool);
                }
            }
        }
        #endregion

        /// <summary>
        /// The container receives this action as owner and exists for the action's whole life, so
        /// Zone is not null after construction.
        /// </summary>
        public ZoneDistanceExpressionAction()
        {
            Zone = new ObjectExpressionContainerAction<WigoZone>(this,
                                                                 WherigoActionsRes.ZoneDistanceExpression_DragZoneHere);
        }

        protected override void ValidateOverride(ActionValidationContext context,
                                                 ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);

            if (!Zone.HasEnabledContent)
            {
                validationErrors.Add(WherigoActionsRes.ZoneDistanceExpression_ZoneSet);
            }
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);

            // Only the container's content is saved, because the constructor recreates the
            // container itself.
            info.AddValue("ZoneContent", Zone.Content);
            info.AddValue("Distance", Distance);
            info.AddValue("Units", Units);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);

            Zone.Content = info.GetValue<IExpressionAction>("ZoneContent");
            Distance = info.GetValue<WigoZoneDistance>("Distance");
            // Units is read with the current value (Feet by default) as fallback, so data lacking
            // Units still loads; Distance has no fallback.
            Units = info.GetValue("Units", Units);
        }

        /// <summary>
        /// Maps the unit to the abbreviation passed to GetValue; any unlisted value falls back to
        /// "ft".
        /// </summary>
        private static string GetUnitsString(WigoDistanceUnit units)
        {
            switch (units)
            {
                case WigoDistanceUnit.Feet: return "ft";
                case WigoDistanceUnit.Miles: return "mi";
                case WigoDistanceUnit.Meters: return "m";
                case WigoDistanceUnit.Kilometers: return "km";
                case WigoDistanceUnit.NauticalMiles: return "nmi";

                default: return "ft";
            }
        }

        #region IExpressionAction Members


        /// <summary>
        /// Both branches cast Zone.Content to ObjectExpressionAction, so the content must be a
        /// direct object reference. Example: Distance Value with Units Kilometers gives
        /// Wherigo.VectorToPoint(Player.ObjectLocation, z.OriginalPoint):GetValue("km").
        /// </summary>
        public LuaExpression GetLuaExpression(WigoLuaExportContext context)
        {
            if (Distance == WigoZoneDistance.Value)
            {
                // Wherigo.VectorToPoint(Player.ObjectLocation, zone.OriginalPoint):GetValue(units)
                var vectorToPoint = new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("VectorToPoint"));
                // A null method name gives a plain call of Wherigo.VectorToPoint; the outer call
                // below names GetValue on its result instead.
                var vectorExpression = new LuaFunctionCallExpression(vectorToPoint,
                                                                     null,
                                                                     new LuaMemberExpression(new LuaName("Player"), new LuaName("ObjectLocation")),
                                                                     new LuaMemberExpression(context.GetName(((ObjectExpressionAction)Zone.Content).Target), new LuaName("OriginalPoint")));

                return new LuaFunctionCallExpression(vectorExpression,
                                                     "GetValue",
                                                     new LuaValueExpression(GetUnitsString(Units)));
            }
            else
            {
                // z.State == "Inside"
                var zoneExpression = new LuaMemberExpression(context.GetName(((ObjectExpressionAction)Zone.Content).Target), new LuaName("State"));
                // For example, Distance Inside produces z.State == "Inside".
                return new LuaBinaryExpression(zoneExpression,
                                               LuaBinaryOperator.Equals,
                                               new LuaValueExpression(DistanceToState(Distance)));
            }
        }

        /// <summary>
        /// Value never reaches here because GetLuaExpression handles it first; any other unlisted
        /// value throws.
        /// </summary>
        private static string DistanceToState(WigoZoneDistance distance)
        {
            switch (distance)
            {
                case WigoZoneDistance.Distant: return "Distant";
                case WigoZoneDistance.Inside: return "Inside";
                case WigoZoneDistance.Proximity: return "Proximity";
                case WigoZoneDistance.NotInRange: return "NotInRange";

                default: throw new ArgumentException("Invalid distance", "distance");
            }
        }
        #endregion
    }
    #endregion
}
