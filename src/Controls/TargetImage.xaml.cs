using System.Windows;
using System.Windows.Controls;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for TargetImage.xaml
	/// </summary>
    public partial class TargetImage : UserControl
    {
        /// <summary>
        /// Layout and behaviour come from the XAML part of this class.
        /// </summary>
        public TargetImage()
        {
            InitializeComponent();
        }
    }
}
