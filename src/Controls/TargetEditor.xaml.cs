/*
 * A button in this editor opens the object held in DataContext in the main window. DataContext
 * must be a WigoObjectBase, or the cast throws; a null DataContext does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Controls
{
    /// <summary>
    /// Interaction logic for TargetEditor.xaml
    /// </summary>
    public partial class TargetEditor : UserControl
    {
        public TargetEditor()
        {
            InitializeComponent();
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                App.MainWindow.OpenObject((WigoObjectBase)DataContext);
            }
        }
    }
}
