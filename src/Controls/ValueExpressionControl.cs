/*
 * Edits an action's value. When the DataContext is an action whose parent suggests a value type,
 * and the value editor has a definition for that type, only the typed editor is shown. Otherwise a
 * choice panel is shown instead. Value binds two-way by default. When the DataContext is a
 * variable, each new value also sets the variable's Type from the value's runtime type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LorroRex.Wpf.Controls;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Urwigo.Wherigo.Actions;
namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for ValueExpressionControl.xaml
	/// </summary>
    public partial class ValueExpressionControl : UserControl
	{
        #region Nullable

        public static readonly DependencyProperty NullableProperty =
            DependencyProperty.Register("Nullable", typeof(bool), typeof(ValueExpressionControl), new PropertyMetadata(true));

        public bool Nullable
        {
            get { return (bool)GetValue(NullableProperty); }
            set { SetValue(NullableProperty, value); }
        }

        #endregion

        #region Value

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(ValueExpressionControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnValueChanged));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        static ValueExpressionControl()
        {
            // Adds a change callback to DataContext for this class only, so every DataContext
            // change runs the instance method below.
            DataContextProperty.OverrideMetadata(typeof(ValueExpressionControl), new FrameworkPropertyMetadata(OnDataContextChanged));
        }

        private static void OnDataContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ValueExpressionControl control = (ValueExpressionControl)d;
            control.OnDataContextChanged(e.OldValue, e.NewValue);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ValueExpressionControl control = (ValueExpressionControl)d;
            if (control.DataContext is Wherigo.WigoVariable)
            {
                Wherigo.WigoVariableType type;
                // For example, 3.0 gives Number, "abc" gives String and true gives Flag. Null, or
                // an int such as 3, gives Untyped, because only double counts as a number.
                if (e.NewValue is double)
                    type = Wherigo.WigoVariableType.Number;
                else if (e.NewValue is string)
                    type = Wherigo.WigoVariableType.String;
                else if (e.NewValue is bool)
                    type = Wherigo.WigoVariableType.Flag;
                else
                    type = Wherigo.WigoVariableType.Untyped;
                ((Wherigo.WigoVariable)control.DataContext).Type = type;
            }
        }

        private void OnDataContextChanged(object oldValue, object newValue)
        {
            // Determine data type if possible
            ActionBase action = newValue as ActionBase;
            Type suggestedType = null;
            // Check action
            if (action != null)
            {
                // A suggestion comes only from a non-null Parent that implements
                // ISuggestActionValueType.
                ISuggestActionValueType suggestTypeParent = action.Parent as ISuggestActionValueType;
                if (suggestTypeParent != null)
                    suggestedType = suggestTypeParent.GetSuggestedValueType(action);
            }

            if (suggestedType != null)
            {
                // Data type suggested
                valueEditor.Type = suggestedType;
                // AutoDefinition is read after Type is set. A null value means the editor cannot
                // handle that type, so control falls through to the choice panel.
                if (valueEditor.AutoDefinition != null)
                {
                    // Data type found
                    choice.Visibility = Visibility.Collapsed;
                    valueEditorContainer.Visibility = Visibility.Visible;
                    return;
                }
            }

            // Type is reset so the hidden editor does not keep the type of an earlier DataContext.
            valueEditor.Type = null;
            valueEditorContainer.Visibility = Visibility.Collapsed;
            choice.Visibility = Visibility.Visible;
        }

        #endregion

        public ValueExpressionControl()
		{
			this.InitializeComponent();
		}
    }
}
