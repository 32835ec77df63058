using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace LorroRex.Wpf
{
	/// <summary>
	/// Behaviours that <see cref="TextBoxHelper.Register"/> gives to every <see cref="TextBox"/> of the application.
	/// </summary>
	[Flags]
	public enum TextBoxHelperOptions
	{
		/// <summary>When a text box loses focus with an edit its binding rejected, the source value is shown again.</summary>
		CancelEditOnLostFocus = 1,
		/// <summary>A text box of one line (not <see cref="TextBox.AcceptsReturn"/>) selects all its text when it gets the keyboard focus.</summary>
		SelectAllOnFocus = 2,
	}

	/// <summary>
	/// Registers application-wide text box behaviours.
	/// </summary>
	public static class TextBoxHelper
	{
		private static TextBoxHelperOptions m_registered;

		/// <summary>
		/// Gives the chosen behaviours to every <see cref="TextBox"/>; registering an option twice has no further effect.
		/// </summary>
		/// <param name="options">The behaviours.</param>
		public static void Register(TextBoxHelperOptions options)
		{
			TextBoxHelperOptions added = options & ~m_registered;
			m_registered |= options;

			if ((added & TextBoxHelperOptions.SelectAllOnFocus) != 0)
			{
				EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotKeyboardFocusEvent,
					new KeyboardFocusChangedEventHandler(OnGotKeyboardFocus), true);
				EventManager.RegisterClassHandler(typeof(TextBox), UIElement.PreviewMouseLeftButtonDownEvent,
					new MouseButtonEventHandler(OnPreviewMouseLeftButtonDown), true);
			}
			if ((added & TextBoxHelperOptions.CancelEditOnLostFocus) != 0)
			{
				EventManager.RegisterClassHandler(typeof(TextBox), UIElement.LostFocusEvent,
					new RoutedEventHandler(OnLostFocus), true);
			}
		}

		private static void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox != null && e.NewFocus == textBox && !textBox.AcceptsReturn)
				textBox.SelectAll();
		}

		private static void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The first click into an unfocused box focuses it with everything selected instead of placing the caret.
			TextBox textBox = sender as TextBox;
			if (textBox != null && !textBox.AcceptsReturn && !textBox.IsKeyboardFocusWithin && textBox.Focus())
				e.Handled = true;
		}

		private static void OnLostFocus(object sender, RoutedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null || e.OriginalSource != textBox)
				return;
			// Runs after the binding's own LostFocus update.
			textBox.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate
			{
				BindingExpression binding = textBox.GetBindingExpression(TextBox.TextProperty);
				if (binding != null && binding.HasError && !textBox.IsKeyboardFocusWithin)
					binding.UpdateTarget();
			}));
		}
	}
}
