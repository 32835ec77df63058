using System.Windows;
using System.Windows.Controls;

namespace LorroRex.Wpf.Controls
{
	/// <summary>
	/// Helpers for tool bars.
	/// </summary>
	public static class ToolBarHelpers
	{
		/// <summary>
		/// Hides the overflow button of the tool bar while it has no overflow items.
		/// </summary>
		/// <param name="toolBar">The tool bar.</param>
		public static void RegisterHideToolBarOverflow(ToolBar toolBar)
		{
			toolBar.Loaded += delegate { UpdateOverflow(toolBar); };
			toolBar.LayoutUpdated += delegate { UpdateOverflow(toolBar); };
			UpdateOverflow(toolBar);
		}

		private static void UpdateOverflow(ToolBar toolBar)
		{
			FrameworkElement overflow = toolBar.Template == null ? null : toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
			if (overflow == null)
				return;
			Visibility visibility = toolBar.HasOverflowItems ? Visibility.Visible : Visibility.Collapsed;
			if (overflow.Visibility != visibility)
				overflow.Visibility = visibility;
		}
	}
}
