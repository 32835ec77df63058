using System;
using System.Windows;
using System.Windows.Data;

using LorroRex.Diagrams;
using LorroRex.Serialization;
using LorroRex.LuaParser.Dom;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
	/// <summary>
	/// Library-specific action that calculates a random value (Lua only)
	/// </summary>
	public class RandomExpressionAction : WigoActionBase, IExpressionAction
	{
		/// <summary>
		/// Defaults are 0.0 for Minimum and 1.0 for Maximum.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(RandomExpressionAction), new PropertyMetadata(0.0));
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(RandomExpressionAction), new PropertyMetadata(1.0));

		/// <summary>
		/// Gets or sets random minimum
		/// </summary>
		public double Minimum
		{
			get { return (double)GetValue(MinimumProperty); }
			set { SetValue(MinimumProperty, value); }
		}

		/// <summary>
		/// Gets or sets random maximum
		/// </summary>
		public double Maximum
		{
			get { return (double)GetValue(MaximumProperty); }
			set { SetValue(MaximumProperty, value); }
		}

		/// <summary>
		/// Always double, whatever bounds are set.
		/// </summary>
		public Type ExpressionValueType
		{
			get { return typeof(double); }
		}

		static RandomExpressionAction()
		{
			NamePropertyKey.OverrideMetadata(typeof(RandomExpressionAction), new PropertyMetadata(WherigoActionsRes.RandomExpression));
		}

		/// <summary>
		/// Overloaded. Writes the object to a serialization context
		/// </summary>
		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);

			info.AddValue<double>("Minimum", Minimum);
			info.AddValue<double>("Maximum", Maximum);
		}

		/// <summary>
		/// Overloaded. Reads the object's data from a serialization context
		/// </summary>
		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);

			Minimum = info.GetValue<double>("Minimum");
			Maximum = info.GetValue<double>("Maximum");
		}

		/// <summary>
		/// Gets the lua expression
		/// </summary>
		/// <param name="context">The export context</param>
		public LuaExpression GetLuaExpression(WigoLuaExportContext context)
		{
			// Emits math.random with Minimum and Maximum as literal arguments, in that order.
			return new LuaFunctionCallExpression(
				new LuaMemberExpression(new LuaName("math"), new LuaName("random")),
				null,
				new LuaValueExpression(Minimum),
				new LuaValueExpression(Maximum));
		}
	}

	/// <summary>
	/// Generic code fragment action
	/// </summary>
	public class SnippetAction : WigoActionBase, IStatementAction
	{
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(SnippetAction), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets snippet text
		/// </summary>
		public string Value
		{
			get { return (string)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		static SnippetAction()
		{
			NamePropertyKey.OverrideMetadata(typeof(SnippetAction), new PropertyMetadata(WherigoActionsRes.Snippet));
		}

		/// <summary>
		/// Overloaded. Writes the object to a serialization context
		/// </summary>
		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);

			info.AddValue<string>("Value", Value);
		}

		/// <summary>
		/// Overloaded. Reads the object's data from a serialization context
		/// </summary>
		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);

			Value = info.GetValue<string>("Value");
		}

		/// <summary>
		/// Validates the object using a context
		/// </summary>
		/// <param name="context">Validation context</param>
		/// <param name="validationErrors">Collection that stores validation errors</param>
		protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context, validationErrors);

			// An empty snippet is reported and is not passed to the Lua code check.
			if (string.IsNullOrEmpty(Value))
			{
				validationErrors.Add(WherigoActionsRes.Snippet_CodeSet);
				return;
			}

			// Statement snippets are checked with false and expression snippets with true. Each
			// reported problem becomes an entry attached to this action.
			foreach (var err in WigoValidationContext.ValidateLuaCode(Value, false))
			{
				validationErrors.Add(new ActionValidationEntry(this, err));
			}
		}

		/// <summary>
		/// Exports this objects to a Lua VM
		/// </summary>
		/// <param name="context">The export context</param>
		public void LuaExport(WigoLuaExportContext context)
		{
			// The user code goes through the export context's processor and is then emitted as a
			// snippet statement.
			string processedCode = context.UserCodeProcessor.ProcessStatementsString(Value);

			context.Statements.Add(new LuaSnippetStatement(processedCode));
		}
	}

	/// <summary>
	/// Generic code fragment action that evaluates to a value
	/// </summary>
	public class SnippetExpressionAction : WigoActionBase, IExpressionReferenceAction, IExpressionAction
	{
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(SnippetExpressionAction), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets snippet text
		/// </summary>
		public string Value
		{
			get { return (string)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// Null: the snippet's value type is not known.
		/// </summary>
		Type IExpressionAction.ExpressionValueType
		{
			get { return null; }
		}

		/// <summary>
		/// Gets whether the expression is readonly
		/// </summary>
		public bool IsReadonly { get { return false; } }

		static SnippetExpressionAction()
		{
			NamePropertyKey.OverrideMetadata(typeof(SnippetExpressionAction), new PropertyMetadata(WherigoActionsRes.SnippetExpression));
		}

		/// <summary>
		/// Overloaded. Writes the object to a serialization context
		/// </summary>
		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);

			info.AddValue<string>("Value", Value);
		}

		/// <summary>
		/// Overloaded. Reads the object's data from a serialization context
		/// </summary>
		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);

			Value = info.GetValue<string>("Value");
		}

		/// <summary>
		/// Validates the object using a context
		/// </summary>
		/// <param name="context">Validation context</param>
		/// <param name="validationErrors">Collection that stores validation errors</param>
		protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context, validationErrors);

			if (string.IsNullOrEmpty(Value))
			{
				validationErrors.Add(WherigoActionsRes.SnippetExpression_ExpressionSet);
				return;
			}

			foreach (var err in WigoValidationContext.ValidateLuaCode(Value, true))
			{
				validationErrors.Add(new ActionValidationEntry(this, err));
			}
		}

		/// <summary>
		/// Gets a lua expression for this reference
		/// </summary>
		/// <param name="context">The export context</param>
		public LuaExpression GetLuaExpression(WigoLuaExportContext context)
		{
			// Processed as an expression, unlike SnippetAction, which processes statements.
			string processedCode = context.UserCodeProcessor.ProcessExpressionString(Value);

			return new LuaSnippetExpression(processedCode);
		}
	}

	/// <summary>
	/// Library-specific action that allows to change a value with owner / property pair
	/// </summary>
	public class OwnerAction : WigoActionBase, IStatementAction, IDelegatedProperties
	{
		#region OwnerAction Fields

		public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(WigoObjectBase), typeof(OwnerAction), new PropertyMetadata((object)null));
		public static readonly DependencyProperty ActionProperty = DependencyProperty.Register("Action", typeof(ActionBase), typeof(OwnerAction), new PropertyMetadata((object)null));
		/// <summary>
		/// Private helper bound to Target.Name so that the displayed Name follows renames of the
		/// target.
		/// </summary>
		static readonly DependencyProperty TargetNameProperty = DependencyProperty.Register("TargetName", typeof(string), typeof(OwnerAction), new PropertyMetadata(null, OnTargetNameChanged));

		#endregion

		#region OwnerAction Properties

		/// <summary>
		/// Gets or sets target object
		/// </summary>
		public WigoObjectBase Target
		{
			get { return (WigoObjectBase)GetValue(TargetProperty); }
			set { SetValue(TargetProperty, value); }
		}

		/// <summary>
		/// Gets or sets action to be performed on an object
		/// </summary>
		public ActionBase Action
		{
			get { return (ActionBase)GetValue(ActionProperty); }
			set { SetValue(ActionProperty, value); }
		}

		private string TargetName
		{
			get { return (string)GetValue(TargetNameProperty); }
			set { SetValue(TargetNameProperty, value); }
		}

		object IDelegatedProperties.PropertiesTarget
		{
			get { return Target; }
		}

		#endregion

		#region OwnerAction Constructors

		public OwnerAction()
		{
			// The binding's source is this action itself, so replacing Target or renaming it
			// updates TargetName.
			BindingOperations.SetBinding(this, TargetNameProperty, new Binding()
			{
				Source = this,
				Path = new PropertyPath("Target.Name")
			});
		}

		#endregion

		#region OwnerAction Functions

		/// <summary>
		/// Name mirrors the target's name, including null.
		/// </summary>
		private static void OnTargetNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OwnerAction _this = (OwnerAction)d;

			_this.Name = (string)e.NewValue;
		}

		public override void XWrite(XSerializationInfo info)
		{
		}

		public override void XRead(XSerializationInfo info)
		{
		}

		/// <summary>
		/// Exports this objects to a Lua VM
		/// </summary>
		/// <param name="context">The export context</param>
		public void LuaExport(WigoLuaExportContext context)
		{
			throw new InvalidOperationException();
		}

		#endregion
	}

	/// <summary>
	/// Library-specific action that shows a detail screen
	/// </summary>
	public class ShowDetailScreenAction : WigoActionBase, IStatementAction
	{
		static ShowDetailScreenAction()
		{
			NamePropertyKey.OverrideMetadata(typeof(ShowDetailScreenAction), new PropertyMetadata(WherigoActionsRes.ShowDetailScreen));
		}

		/// <summary>
		/// Holds a container that receives the dragged object, not the object itself.
		/// </summary>
		public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(ObjectExpressionContainerAction<WigoObject>), typeof(ShowDetailScreenAction), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets action that describes screen's target object
		/// </summary>
		public ObjectExpressionContainerAction<WigoObject> Target
		{
			get { return (ObjectExpressionContainerAction<WigoObject>)GetValue(TargetProperty); }
			set { SetValue(TargetProperty, value); }
		}

		public ShowDetailScreenAction()
		{
			// The container is created once per instance. XRead fills only its content.
			Target = new ObjectExpressionContainerAction<WigoObject>(this, WherigoActionsRes.ShowDetailScreen_DragObjectHere);
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);

			info.AddValue<IExpressionAction>("Target", Target.Content);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);

			Target.Content = info.GetValue<IExpressionAction>("Target");
		}

		protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context, validationErrors);

			// Only an empty content is reported here. Whether the content is enabled is not
			// checked.
			if (Target.Content == null)
			{
				validationErrors.Add(WherigoActionsRes.ShowDetailScreen_TargetSet);
			}

			WigoHelpers.ValidateOverlap(this, validationErrors);
		}

		public void LuaExport(WigoLuaExportContext context)
		{
			// Exports Wherigo.ShowScreen(Wherigo.DETAILSCREEN, target), where the target is the
			// name of Target.Target.
			context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(
				new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("ShowScreen")),
				null,
				new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("DETAILSCREEN")),
				context.GetName(Target.Target))));
		}
	}
}
