/*
 * A property editor list that only loads its XAML markup and adds no behaviour.
 */
using LorroRex.Urwigo.Controls;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for ObjectPropertyEditor.xaml
	/// </summary>
    public partial class ObjectPropertyEditor : Wpf.Controls.PropertyEditorList
    {
        public ObjectPropertyEditor()
        {
            InitializeComponent();
        }
    }
}
