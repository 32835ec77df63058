using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace LorroRex.Wpf
{
	/// <summary>
	/// Extension methods for WPF elements.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Finds the nearest element of type <typeparamref name="T"/>, starting with <paramref name="d"/> itself and going up
		/// the visual tree (else the logical tree, else the templated parent).
		/// </summary>
		/// <typeparam name="T">Type of the wanted element.</typeparam>
		/// <param name="d">Element to start from.</param>
		/// <returns>The element found, or null.</returns>
		public static T TryFindVisualParent<T>(this DependencyObject d) where T : DependencyObject
		{
			return TryFindVisualParent<T>(d, null);
		}

		/// <summary>
		/// Finds the nearest element of type <typeparamref name="T"/>, starting with <paramref name="d"/> itself and going up
		/// the visual tree, but not beyond <paramref name="stopAt"/>.
		/// </summary>
		/// <typeparam name="T">Type of the wanted element.</typeparam>
		/// <param name="d">Element to start from.</param>
		/// <param name="stopAt">Element where the search ends (it is examined itself); null searches up to the root.</param>
		/// <returns>The element found, or null.</returns>
		public static T TryFindVisualParent<T>(this DependencyObject d, DependencyObject stopAt) where T : DependencyObject
		{
			while (d != null)
			{
				T found = d as T;
				if (found != null)
					return found;
				if (d == stopAt)
					return null;
				d = GetParent(d);
			}
			return null;
		}

		/// <summary>
		/// Finds the nearest ancestor of type <typeparamref name="T"/>, starting with <paramref name="d"/> itself.
		/// </summary>
		/// <typeparam name="T">Type of the wanted element.</typeparam>
		/// <param name="d">Element to start from.</param>
		/// <returns>The element found.</returns>
		/// <exception cref="InvalidOperationException">No such element exists.</exception>
		public static T FindVisualParent<T>(this DependencyObject d) where T : DependencyObject
		{
			T found = TryFindVisualParent<T>(d);
			if (found == null)
				throw new InvalidOperationException(string.Format("No parent of type {0} found.", typeof(T).Name));
			return found;
		}

		/// <summary>
		/// Gets a Windows Forms owner handle for a WPF window (for common dialogs).
		/// </summary>
		/// <param name="window">The window.</param>
		public static System.Windows.Forms.IWin32Window GetIWin32Window(this Window window)
		{
			return new Win32Window(window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle);
		}

		/// <summary>
		/// Writes the pending values of all bindings on the element to their sources.
		/// </summary>
		/// <param name="d">The element.</param>
		public static void UpdateBindingsSource(this DependencyObject d)
		{
			LocalValueEnumerator values = d.GetLocalValueEnumerator();
			while (values.MoveNext())
			{
				BindingExpressionBase binding = BindingOperations.GetBindingExpressionBase(d, values.Current.Property);
				if (binding != null && binding.Status != BindingStatus.Detached && binding.IsDirty)
					binding.UpdateSource();
			}
		}

		private static DependencyObject GetParent(DependencyObject d)
		{
			if (d is Visual || d is Visual3D)
			{
				DependencyObject parent = VisualTreeHelper.GetParent(d);
				if (parent != null)
					return parent;
			}
			DependencyObject logical = LogicalTreeHelper.GetParent(d);
			if (logical != null)
				return logical;
			// An element of a template that is not connected yet: continue at the element the template is applied to.
			FrameworkElement element = d as FrameworkElement;
			return element == null ? null : element.TemplatedParent;
		}

		private sealed class Win32Window : System.Windows.Forms.IWin32Window
		{
			private readonly IntPtr m_handle;

			public Win32Window(IntPtr handle)
			{
				m_handle = handle;
			}

			public IntPtr Handle
			{
				get { return m_handle; }
			}
		}
	}
}
