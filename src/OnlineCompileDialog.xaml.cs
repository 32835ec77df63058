/*
 * Dialog window whose DialogClose method sets a true dialog result, which ends a modal ShowDialog
 * call.
 */
using System.Windows;

namespace LorroRex.Urwigo
{
    /// <summary>
    /// Interaction logic for OnlineCompileDialog.xaml
    /// </summary>
    public partial class OnlineCompileDialog : Window
    {
        public OnlineCompileDialog()
        {
            InitializeComponent();
        }

        public void DialogClose()
        {
            DialogResult = true;
        }

    }
}
