/*
 * Dialog window that shows the localized change log text and closes itself with a true dialog
 * result.
 */
using System.Windows;

namespace LorroRex.Urwigo
{
    /// <summary>
    /// Interaction logic for ChangeLogWindow.xaml
    /// </summary>
    public partial class ChangeLogWindow : Window
    {
        public ChangeLogWindow()
        {
            InitializeComponent();
            // This runs after InitializeComponent because that call creates the changeLog element.
            changeLog.Text = Localization.ChangeLogWindow.ChangeLog;
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }


    }
}
