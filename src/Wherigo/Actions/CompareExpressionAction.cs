/*
 * Builds a boolean expression that compares a left and a right expression with an operator, then
 * validates it, saves and loads it, and turns it into Lua. Each side sits in its own
 * ExpressionContainerAction, which the constructor creates and parents to this action. LeftContent
 * and RightContent read and write through those containers. Validation and Lua export both check
 * whether an input answer is being compared with a value. This lets multiple-choice answers be
 * checked against their choices, and lets answers be compared by hash when the cartridge hashes
 * them.
 */
using System;
using System.Linq;
using System.Text;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.Diagrams;
using System.Windows;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions
{
	public class CompareExpressionAction : WigoActionBase, IExpressionAction, ISuggestActionValueType
	{
		private static readonly DependencyPropertyKey LeftPropertyKey;
		public static readonly DependencyProperty LeftProperty;
		static CompareExpressionAction()
		{
			// Left and Right are read-only, so only this class sets the containers; other code
			// changes a side through its Content.
			LeftPropertyKey = DependencyProperty.RegisterReadOnly("Left", typeof(ExpressionContainerAction), typeof(CompareExpressionAction), new PropertyMetadata ( null ));
			LeftProperty = LeftPropertyKey.DependencyProperty;

			RightPropertyKey = DependencyProperty.RegisterReadOnly("Right", typeof(ExpressionContainerAction), typeof(CompareExpressionAction), new PropertyMetadata(null ));
			RightProperty = RightPropertyKey.DependencyProperty;


			OperatorProperty = DependencyProperty.Register("Operator", typeof(CompareExpressionOperator), typeof(CompareExpressionAction), new PropertyMetadata( CompareExpressionOperator.Equal ));
			// IgnoreCase defaults to true, the same default XRead uses when the stored value is
			// missing.
			IgnoreCaseProperty = DependencyProperty.Register("IgnoreCase", typeof(bool), typeof(CompareExpressionAction), new PropertyMetadata(true));
			NamePropertyKey.OverrideMetadata(typeof(CompareExpressionAction), new PropertyMetadata(WherigoActionsRes.CompareExpression));
		}



		public IExpressionAction LeftContent
		{
			get { return Left.Content; }
			set { Left.Content = value; }
		}

		public IExpressionAction RightContent
		{
			get { return Right.Content; }
			set { Right.Content = value; }
		}

		public ExpressionContainerAction Left
		{
			get { return (ExpressionContainerAction)GetValue(LeftProperty); }
			private set { SetValue(LeftPropertyKey, value); }
		}


		private static readonly DependencyPropertyKey RightPropertyKey;
		public static readonly DependencyProperty RightProperty;
		public ExpressionContainerAction Right
		{
			get { return (ExpressionContainerAction)GetValue(RightProperty); }
			private set { SetValue(RightPropertyKey, value); }
		}


		public static readonly DependencyProperty OperatorProperty;
		public CompareExpressionOperator Operator
		{
			get { return (CompareExpressionOperator)GetValue(OperatorProperty); }
			set { SetValue(OperatorProperty, value); }
		}



		public static readonly DependencyProperty IgnoreCaseProperty;
		public bool IgnoreCase
		{
			get { return (bool)GetValue(IgnoreCaseProperty); }
			set { SetValue(IgnoreCaseProperty, value); }
		}

		Type IExpressionAction.ExpressionValueType
		{
			get { return typeof(bool); }
		}

		public CompareExpressionAction()
		{
            Left = new ExpressionContainerAction();
            Left.SetParent(this);
            // Only the left side is watched, so choosing a right-side value never changes the
            // left.
            Left.ContentChanged += LeftContentChanged;

            Right = new ExpressionContainerAction();
            Right.SetParent(this);
		}

        private void LeftContentChanged( object sender, EventArgs e )
        {
            if ( RightContent == null && LeftContent != null )
            {
                // When the left gets an expression while the right is still empty, the right is
                // filled with a default value of the left's value type; a right side that is
                // already set is left alone.
                RightContent = WigoHelpers.GetDefaultValue(LeftContent.ExpressionValueType);
            }
        }

		protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
		{
			base.ValidateOverride(context, validationErrors);

			// Each container validates itself before this action checks its own rules.
			Left.Validate(context);
			Right.Validate(context);
			
			if ( !Left.HasEnabledContent || 
				 !Right.HasEnabledContent )
			{
				validationErrors.Add(WherigoActionsRes.CompareExpression_LeftRight);
			}
			else
			{
				// Check that we are comparing values of the same type
				WigoHelpers.ValidateCompatibleRightSide(LeftContent, RightContent, true, validationErrors);

				switch ( Operator )
				{
					// Ordering operators reject nil on either side, and comparing two strings with
					// them adds an error with the extra true argument.
					case CompareExpressionOperator.Less:
					case CompareExpressionOperator.Greater:
					case CompareExpressionOperator.LessEqual:
					case CompareExpressionOperator.GreaterEqual:
						if ( WigoHelpers.IsNil(LeftContent) || WigoHelpers.IsNil(RightContent ) )
						{
							validationErrors.Add(WherigoActionsRes.CompareExpression_NoNil);
						}
						else if ( LeftContent.ExpressionValueType == typeof(string) &&
								  RightContent.ExpressionValueType == typeof(string) )
						{
							validationErrors.Add(WherigoActionsRes.CompareExpression_StringNotNumber, true);
						}
						break;
				}

				// The input answer may be on either side, but the other side must be a
				// ValueExpressionAction, so valueAction is set whenever inputAnswerAction is.
				ValueExpressionAction valueAction = null;
				InputAnswerExpressionAction inputAnswerAction = null;


				// Check if compare is between input answer and a value (Or their inverse)
				if (IsInputAnswerCompare(LeftContent, RightContent))
				{
					inputAnswerAction = (InputAnswerExpressionAction)LeftContent;
					valueAction = RightContent as ValueExpressionAction;
				}
				else if (IsInputAnswerCompare(RightContent, LeftContent))
				{
					inputAnswerAction = (InputAnswerExpressionAction)RightContent;
					valueAction = LeftContent as ValueExpressionAction;
				}


				// If it's an input answer, and the input is a multiple choice
				if ( inputAnswerAction != null )
				{
					WigoInput input = inputAnswerAction.GetInput( );
					if ( input != null )
					{
						// Only multiple-choice inputs have a choice list to check the compared
						// value against; other input types skip this check.
						if ( input.InputType == WigoInputType.MultipleChoice )
						{
							// Get the choice value
							string choice = valueAction.Value as string;

							// An empty choice returns without an error; this is the last check in
							// the method.
							if ( choice == string.Empty )
								return;

							// Find out if the value is a member of the input
							bool isInInput;
							// Without IgnoreCase the choice must match exactly through IndexOf.
							// With it, a match under current-culture case-insensitive rules
							// counts, so "yes" matches "Yes".
							if ( !IgnoreCase )
								isInInput = input.Choices.IndexOf(choice) != -1;
							else
								isInInput = input.Choices.Any(delegate ( string x ) { return x.Equals(choice, StringComparison.CurrentCultureIgnoreCase); });

							// A choice missing from the input is reported for both Equal and
							// NotEqual, each with its own message; ordering operators add nothing
							// here.
							if ( Operator == CompareExpressionOperator.Equal )
							{
								if ( !isInInput )
									validationErrors.Add(WherigoActionsRes.InputAnswerExpression_NonExistingChoice_Equal);
							}
							else if ( Operator == CompareExpressionOperator.NotEqual )
							{
								if ( !isInInput )
									validationErrors.Add(WherigoActionsRes.InputAnswerExpression_NonExistingChoice_NotEqual);
							}

						}
					}
				}

			}
		}

		public override void XWrite(XSerializationInfo info)
		{
			base.XWrite(info);

			info.AddValue<CompareExpressionOperator>("Operator", Operator);
			info.AddValue<IExpressionAction>("LeftContent", LeftContent);
			info.AddValue<IExpressionAction>("RightContent", RightContent);
			info.AddValue<bool>("IgnoreCase", IgnoreCase);
		}

		public override void XRead(XSerializationInfo info)
		{
			base.XRead(info);

			Operator = info.GetValue<CompareExpressionOperator>("Operator");
			// If setting LeftContent raises ContentChanged, LeftContentChanged may put a default
			// on the right; RightContent is set next, so the stored value replaces that default.
			LeftContent = info.GetValue<IExpressionAction>("LeftContent");
			RightContent = info.GetValue<IExpressionAction>("RightContent");
			IgnoreCase = info.GetValue<bool>("IgnoreCase", true);
		}

        /// <summary>
        /// Gives one side the value type of the other: asking for Right returns the type of Left's
        /// content, and the reverse. Any other action, or an empty opposite side, gives null.
        /// </summary>
        public Type GetSuggestedValueType(ActionBase action)
        {
            IExpressionAction content;

            if ( action == Right )
                content = Left.Content;
            else if ( action == Left)
                content = Right.Content;
            else
                content = null;

            if ( content != null )
                return content.ExpressionValueType;
            else
                return null;
        }

		#region Code Generation
		/// <summary>
		/// Maps each of the six comparison operators to its Lua operator; any other value throws
		/// ArgumentException.
		/// </summary>
		internal LuaBinaryOperator GetLuaBinaryOperator( )
		{
			switch ( Operator )
			{
				case CompareExpressionOperator.Equal: return LuaBinaryOperator.Equals;
				case CompareExpressionOperator.Greater: return LuaBinaryOperator.Greater;
				case CompareExpressionOperator.GreaterEqual: return LuaBinaryOperator.GreaterEqual;
				case CompareExpressionOperator.Less: return LuaBinaryOperator.Less;
				case CompareExpressionOperator.LessEqual: return LuaBinaryOperator.LessEqual;
				case CompareExpressionOperator.NotEqual: return LuaBinaryOperator.NotEqual;
				default: throw new ArgumentException("Operator");
			}
		}

        /// <summary>
        /// Narrower than IsInputAnswerCompare, since the value must also be a string before it can
        /// be hashed.
        /// </summary>
        private static bool IsInputAnswerTextCompare(IExpressionAction left, IExpressionAction right)
        {
            return left is InputAnswerExpressionAction &&
                   right is ValueExpressionAction &&
                   right.ExpressionValueType == typeof(string);
        }

		private static bool IsInputAnswerCompare(IExpressionAction left, IExpressionAction right)
		{
			return left is InputAnswerExpressionAction &&
				   right is ValueExpressionAction;
		}


	    /// <summary>
	    /// Produces one of three forms: a hash comparison, a Wherigo.NoCaseEquals call, or a plain
	    /// binary expression.
	    /// </summary>
	    public LuaExpression GetLuaExpression(WigoLuaExportContext context)
        {
			// If an input answer is compared with a text and answers are hashed, compare the hashes instead
			if ( context.Cartridge.HashInputAnswers && Operator == CompareExpressionOperator.Equal)
			{
				if (IsInputAnswerTextCompare(LeftContent, RightContent) || IsInputAnswerTextCompare(RightContent, LeftContent))
				{
					// True means the answer is on the left and the text is on the right.
					bool left = IsInputAnswerTextCompare(LeftContent, RightContent);
					LuaExpression exp = left? LeftContent.GetLuaExpression(context) : RightContent.GetLuaExpression(context);
					// IgnoreCase is also passed to context.Hash for the literal, so both sides are
					// hashed under the same case setting.
					if (IgnoreCase)
						exp = new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("string"), new LuaName("lower")), null, exp );
					exp = new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("_Urwigo"), new LuaName("Hash")), null, exp);


					string txt = (string)(left ? ((ValueExpressionAction)RightContent).Value : ((ValueExpressionAction)LeftContent).Value);
					double hashed = context.Hash(txt, IgnoreCase);



					// With IgnoreCase on and the answer on the left, the result reads
					// _Urwigo.Hash(string.lower(answer)) == h, where h is the number from
					// context.Hash; the text itself is not written out.
					return new LuaBinaryExpression(exp, LuaBinaryOperator.Equals, new LuaValueExpression(hashed));
				}
			}

			// Only Equal uses NoCaseEquals, so NotEqual with IgnoreCase still becomes a plain
			// NotEqual comparison.
			if (IgnoreCase && Operator == CompareExpressionOperator.Equal)
			{
				if (LeftContent.ExpressionValueType == typeof(string) || RightContent.ExpressionValueType == typeof(string))
					return new LuaFunctionCallExpression(
						new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("NoCaseEquals")), null,
						LeftContent.GetLuaExpression(context),
						LuaExportHelper.Convert(context, RightContent, LeftContent.ExpressionValueType)
					);
			}

            // The right side is converted to the left side's value type, so the left decides the
            // type of the comparison.
            return new LuaBinaryExpression
            {
                Left = LeftContent.GetLuaExpression(context),
                Operator = GetLuaBinaryOperator(),
                Right = LuaExportHelper.Convert(context, RightContent, LeftContent.ExpressionValueType)
            };


        }


		#endregion Code Generation
	}
}
