using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace LorroRex.Wpf.Controls
{
	/// <summary>
	/// Edits a <see cref="Value"/> of a given <see cref="Type"/> with an editor chosen for the type: a data template found
	/// in the resources under the key
	/// <c>{ComponentResourceKey TypeInTargetAssembly={x:Type ValueEditor}, ResourceId={x:Type T}}</c>, else a check box
	/// (bool), a combo box (enums) or a text box (types converted from text). The editor's data context is the ValueEditor, so templates bind <c>Value</c>. Without an
	/// editor the value is shown as text.
	/// </summary>
	public class ValueEditor : ContentControl
	{
		/// <summary>
		/// Identifies the <see cref="Type"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(Type),
			typeof(ValueEditor), new PropertyMetadata(null, OnTypeChanged));

		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object),
			typeof(ValueEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		private static readonly DependencyPropertyKey AutoDefinitionPropertyKey = DependencyProperty.RegisterReadOnly("AutoDefinition",
			typeof(DataTemplate), typeof(ValueEditor), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="AutoDefinition"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoDefinitionProperty = AutoDefinitionPropertyKey.DependencyProperty;

		/// <summary>
		/// Creates an editor without a type.
		/// </summary>
		public ValueEditor()
		{
			Focusable = false;
			IsTabStop = false;
			UpdateEditor();
		}

		/// <summary>
		/// Gets or sets the type of the edited value.
		/// </summary>
		public Type Type
		{
			get { return (Type)GetValue(TypeProperty); }
			set { SetValue(TypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the edited value.
		/// </summary>
		public object Value
		{
			get { return GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// Gets the editor template chosen for <see cref="Type"/>, or null if the type has no editor.
		/// </summary>
		public DataTemplate AutoDefinition
		{
			get { return (DataTemplate)GetValue(AutoDefinitionProperty); }
		}

		private static void OnTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ValueEditor)d).UpdateEditor();
		}

		private void UpdateEditor()
		{
			DataTemplate definition = FindDefinition(Type);
			SetValue(AutoDefinitionPropertyKey, definition);

			FrameworkElement editor;
			if (definition != null)
				editor = (FrameworkElement)definition.LoadContent();
			else
			{
				TextBlock text = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center };
				text.SetBinding(TextBlock.TextProperty, new Binding("Value"));
				editor = text;
			}
			editor.DataContext = this;
			Content = editor;
		}

		private DataTemplate FindDefinition(Type type)
		{
			if (type == null)
				return null;
			DataTemplate template = TryFindResource(new ComponentResourceKey(typeof(ValueEditor), type)) as DataTemplate;
			if (template != null)
				return template;

			Type plain = Nullable.GetUnderlyingType(type) ?? type;
			Binding binding = new Binding("Value") { Mode = BindingMode.TwoWay, ValidatesOnExceptions = true };
			FrameworkElementFactory factory;
			if (plain == typeof(bool))
			{
				factory = new FrameworkElementFactory(typeof(CheckBox));
				factory.SetValue(CheckBox.IsThreeStateProperty, plain != type);
				factory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
				factory.SetBinding(ToggleButton.IsCheckedProperty, binding);
			}
			else if (plain.IsEnum)
			{
				factory = new FrameworkElementFactory(typeof(ComboBox));
				factory.SetValue(ItemsControl.ItemsSourceProperty, Enum.GetValues(plain));
				factory.SetBinding(Selector.SelectedItemProperty, binding);
			}
			else
			{
				TypeConverter converter = TypeDescriptor.GetConverter(type);
				if (!converter.CanConvertFrom(typeof(string)) || !converter.CanConvertTo(typeof(string)))
					return null;
				binding.Converter = new TextConverter(type, converter);
				factory = new FrameworkElementFactory(typeof(TextBox));
				factory.SetBinding(TextBox.TextProperty, binding);
			}
			template = new DataTemplate { VisualTree = factory };
			template.Seal();
			return template;
		}

		/// <summary>Converts values of a type to and from the text of a text box.</summary>
		private sealed class TextConverter : IValueConverter
		{
			private readonly Type m_type;
			private readonly TypeConverter m_converter;

			public TextConverter(Type type, TypeConverter converter)
			{
				m_type = type;
				m_converter = converter;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return value == null ? string.Empty : m_converter.ConvertToString(null, culture, value);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				string text = (string)value;
				if (m_type == typeof(string))
					return text;
				if (string.IsNullOrEmpty(text) && (!m_type.IsValueType || Nullable.GetUnderlyingType(m_type) != null))
					return null;
				return m_converter.ConvertFromString(null, culture, text);
			}
		}
	}
}
