/*
 * Edits one event handler of a Wherigo object. Action holds the handler, and the private
 * ActionCount is bound to its Actions.Count so that the `handled` element swaps between
 * HandledStyle and UnhandledStyle as actions come and go. The button opens the handler in the main
 * window's diagram.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Controls
{
	public partial class EventEditor
	{
		public static readonly DependencyProperty ActionProperty = DependencyProperty.Register("Action", typeof(EventAction), typeof(EventEditor), new PropertyMetadata(null));
		public EventAction Action
		{
			get { return (EventAction)GetValue(ActionProperty); }
			set { SetValue(ActionProperty, value); }
		}

        private static readonly DependencyProperty ActionCountProperty = DependencyProperty.Register("ActionCount", typeof(int), typeof(EventEditor), new PropertyMetadata(0, OnActionCountChanged));
        private int ActionCount
        {
            get { return (int)GetValue(ActionCountProperty); }
            set { SetValue(ActionCountProperty, value); }
        }
		public EventEditor()
		{
			InitializeComponent();
            // Binding to the control itself lets the path re-evaluate whenever Action is replaced,
            // not only when its action list changes.
            SetBinding(ActionCountProperty, new Binding() { Source = this, Path = new PropertyPath("Action.Actions.Count") });
		}


        private static void OnActionCountChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            EventEditor ev = (EventEditor)d;

            // Any non-zero count, such as 3, gives HandledStyle; 0 gives UnhandledStyle.
            if ((int)e.NewValue != 0)
            {
                ev.handled.Style = (Style)ev.FindResource("HandledStyle");
            }
            else
            {
                ev.handled.Style = (Style)ev.FindResource("UnhandledStyle");
            }
        }
		private void OnButtonClick(object sender, RoutedEventArgs e)
		{
			if (Action != null)
			{
				// DataContext is cast to WigoObjectBase, so it must hold such an object when the
				// button is clicked.
				App.MainWindow.OpenDiagram((WigoObjectBase)DataContext, Action);
			}
		}
	}
}
