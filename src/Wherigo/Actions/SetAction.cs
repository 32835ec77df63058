/*
 * Assigns the value of a right-hand expression to a left-hand reference. The two sides are held in
 * read-only container actions owned by this action. When the left side is filled first, the right
 * side gets a default value for its type. Each side suggests the other's value type, and export
 * converts the right value to the left type.
 */
using System;
using System.Data;
using System.Text;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class SetAction : WigoActionBase, ISuggestActionValueType, IStatementAction {

		private static readonly DependencyPropertyKey LeftPropertyKey = DependencyProperty.RegisterReadOnly("Left",typeof(ExpressionReferenceContainerAction),typeof(SetAction),new PropertyMetadata(null));

		public static readonly DependencyProperty LeftProperty = SetAction.LeftPropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey RightPropertyKey = DependencyProperty.RegisterReadOnly("Right",typeof(ExpressionContainerAction),typeof(SetAction),new PropertyMetadata(null));

		public static readonly DependencyProperty RightProperty = SetAction.RightPropertyKey.DependencyProperty;

		/// <summary>
		/// Casts the left container's content to a reference action; Right's content is used
		/// unchanged.
		/// </summary>
		public IExpressionReferenceAction LeftContent {
			get {
				return (IExpressionReferenceAction)Left.Content;
			}
			set {
				Left.Content = value;
			}
		}

		public IExpressionAction RightContent {
			get {
				return Right.Content;
			}
			set {
				Right.Content = value;
			}
		}

		public ExpressionReferenceContainerAction Left {
			get {
				return (ExpressionReferenceContainerAction)GetValue(SetAction.LeftProperty);
			}
			private set {
				SetValue(SetAction.LeftPropertyKey,value);
			}
		}

		public ExpressionContainerAction Right {
			get {
				return (ExpressionContainerAction)GetValue(SetAction.RightProperty);
			}
			private set {
				SetValue(SetAction.RightPropertyKey,value);
			}
		}

		static SetAction()
		{
			ActionBase.NamePropertyKey.OverrideMetadata(typeof(SetAction),new PropertyMetadata(WherigoActionsRes.Set));
		}

		public SetAction()
		{
			Left = new ExpressionReferenceContainerAction();
			Left.SetParent(this);
			// Watches the left side so that choosing a reference can pre-fill an empty right side.
			Left.ContentChanged += LeftContentChanged;
			Right = new ExpressionContainerAction();
			Right.SetParent(this);
		}

		private void LeftContentChanged(object sender,EventArgs e)
		{
			// Fills the right side only when it is still empty. Right content that is already
			// there is never replaced.
			if (RightContent == null && LeftContent != null) {
				RightContent = WigoHelpers.GetDefaultValue(LeftContent.ExpressionValueType);
			}
		}

		protected override void ValidateOverride(ActionValidationContext context,ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context,validationErrors);
			Left.Validate(context);
			Right.Validate(context);
			// Both sides need enabled content before the readonly and compatibility checks run,
			// because those checks dereference LeftContent.
			if (!Left.HasEnabledContent || !Right.HasEnabledContent) {
				validationErrors.Add(WherigoActionsRes.Set_LeftRight);
			} else {
				if (LeftContent.IsReadonly) {
					validationErrors.Add(WherigoActionsRes.Set_LeftReadonly);
				}
				WigoHelpers.ValidateCompatibleRightSide(LeftContent,RightContent,false,validationErrors);
			}
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);
			info.AddValue<IExpressionReferenceAction>("LeftContent",LeftContent);
			info.AddValue<IExpressionAction>("RightContent",RightContent);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);
			// Left is read first, so LeftContentChanged may put a default on the right side. The
			// next line then sets the stored right content.
			LeftContent = info.GetValue<IExpressionReferenceAction>("LeftContent");
			RightContent = info.GetValue<IExpressionAction>("RightContent");
		}

		public Type GetSuggestedValueType(ActionBase action)
		{
			IExpressionAction expressionAction;
			// Each side suggests the other's type: for Right it returns the left value type, for
			// Left the right value type, and for any other action null.
			if (action == Right) {
				expressionAction = Left.Content;
			} else {
				expressionAction = ((action == Left) ? Right.Content : null);
			}
			return expressionAction?.ExpressionValueType;
		}

		public void LuaExport(WigoLuaExportContext context)
		{
			// The right value is converted to the left side's value type before the Lua assignment
			// is built.
			context.Statements.Add(new LuaAssignmentStatement(LeftContent.GetLuaExpression(context),LuaExportHelper.Convert(context,RightContent,LeftContent.ExpressionValueType)));
		}

	}
}
