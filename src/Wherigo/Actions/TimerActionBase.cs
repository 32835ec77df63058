/*
 * Base for actions that work on one timer. It keeps the timer in a typed
 * ObjectExpressionContainerAction slot, requires that slot to have enabled content, and saves it
 * under TimerContent. The Stop and Start subclasses each add one Lua statement that calls Stop or
 * Start on the timer's exported name.
 */
using LorroRex.LuaParser.Dom;
using LorroRex.Diagrams;
using LorroRex.Serialization;
using System.Windows;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Properties;

namespace LorroRex.Urwigo.Wherigo.Actions
{
	public abstract class TimerActionBase : WigoActionBase, IStatementAction
	{
		private static readonly DependencyPropertyKey TimerPropertyKey;
		public static readonly DependencyProperty TimerProperty;
		public ObjectExpressionContainerAction<WigoTimer> Timer
		{
			get { return (ObjectExpressionContainerAction<WigoTimer>)GetValue(TimerProperty); }
			private set { SetValue(TimerPropertyKey, value); }
		}

        static TimerActionBase()
        {
            TimerPropertyKey = DependencyProperty.RegisterReadOnly("Timer", typeof(ObjectExpressionContainerAction<WigoTimer>), typeof(TimerActionBase), new PropertyMetadata(null));
            TimerProperty = TimerPropertyKey.DependencyProperty;
        }
	    public TimerActionBase()
		{
			Timer = new ObjectExpressionContainerAction<WigoTimer>(this, WherigoActionsRes.TimerActionBase);
		}


		protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context, validationErrors);

			// Only an empty or disabled timer slot is reported; which timer is chosen is not
			// checked here.
			if (!Timer.HasEnabledContent)
			{
				validationErrors.Add(WherigoActionsRes.TimerActionBase_TimerSet);
			}
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<IExpressionAction>("TimerContent", Timer.Content);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			Timer.Content = info.GetValue<IExpressionAction>("TimerContent");
		}

        public abstract void LuaExport(WigoLuaExportContext context);
	}

    public class TimerStopAction : TimerActionBase
    {
        static TimerStopAction()
        {
            NamePropertyKey.OverrideMetadata(typeof(TimerStopAction), new PropertyMetadata(WherigoActionsRes.TimerStop));
        }

        public override void LuaExport( WigoLuaExportContext context )
        {
            // Uses the name that context.GetName gives for Timer.Target rather than the slot's Lua
            // expression, and calls Stop on it as a single statement.
            context.Statements.Add(new LuaExpressionStatement ( new LuaFunctionCallExpression (context.GetName (Timer.Target), new LuaName("Stop") ) ) );
        }
    }

    public class TimerStartAction : TimerActionBase
    {
        static TimerStartAction()
        {
            NamePropertyKey.OverrideMetadata(typeof(TimerStartAction), new PropertyMetadata(WherigoActionsRes.TimerStart));
        }
        public override void LuaExport( WigoLuaExportContext context )
        {
            // Same shape as TimerStopAction, but calls Start.
            context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(context.GetName(Timer.Target), new LuaName("Start"))));
        }
    }
}
