/*
 * Edits one optional coordinate through a text box or a map dialog. Point binds two-way by
 * default. The Edit button opens CoordinateMapDialog, seeded with Point and AreaPoints, and copies
 * the result back only when the dialog is confirmed. The Clean button resets Point to null, but
 * only when AllowNull is set. AllowNull is also pushed into the validation rule of the text box's
 * Text binding, so the same setting decides whether empty text is accepted.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Controls {
  /// <summary>
  /// Interaction logic for CoordinateEditor.xaml
  /// </summary>
  public partial class CoordinateEditor : UserControl {
    public static readonly DependencyProperty EmptyTextProperty = DependencyProperty.Register( "EmptyText", typeof( string ), typeof( CoordinateEditor ), new PropertyMetadata() );
    public string EmptyText {
      get { return ( string ) GetValue( EmptyTextProperty ); }
      set { SetValue( EmptyTextProperty, value ); }
    }

    /// <summary>
    /// Changing this property re-runs UpdateBinding, so the validation rule always matches the
    /// current setting.
    /// </summary>
    public static readonly DependencyProperty AllowNullProperty = DependencyProperty.Register( "AllowNull", typeof( bool ), typeof( CoordinateEditor ), new PropertyMetadata( false, AllowNullChanged ) );
    public bool AllowNull {
      get { return ( bool ) GetValue( AllowNullProperty ); }
      set { SetValue( AllowNullProperty, value ); }
    }

    public static readonly DependencyProperty AreaPointsProperty = DependencyProperty.Register( "AreaPoints", typeof( IEnumerable<WigoCoordinate> ), typeof( CoordinateEditor ), new PropertyMetadata() );
    public IEnumerable<WigoCoordinate> AreaPoints {
      get { return ( IEnumerable<WigoCoordinate> ) GetValue( AreaPointsProperty ); }
      set { SetValue( AreaPointsProperty, value ); }
    }

    public static readonly DependencyProperty PointProperty = DependencyProperty.Register( "Point", typeof( WigoCoordinate? ), typeof( CoordinateEditor ), new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );
    public WigoCoordinate? Point {
      get { return ( WigoCoordinate? ) GetValue( PointProperty ); }
      set { SetValue( PointProperty, value ); }
    }

    public CoordinateEditor() {
      InitializeComponent();

      // Must run after InitializeComponent, because textBox and its binding exist only from then
      // on. This call gives the rule the default value false.
      UpdateBinding();
    }

    private static void AllowNullChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      CoordinateEditor ctl = ( CoordinateEditor ) d;
      ctl.UpdateBinding();
    }

    private void UpdateBinding() {
      bool allowNull = this.AllowNull;
      Binding binding = BindingOperations.GetBinding( textBox, TextBox.TextProperty );
      ( ( CoordinateEditorValidationRule ) binding.ValidationRules[0] ).AllowNull = allowNull;
      // Pushes the current text to the source, which re-runs validation against the new AllowNull
      // value.
      BindingOperations.GetBindingExpression( textBox, TextBox.TextProperty ).UpdateSource();
    }

    private void EditClick( object sender, RoutedEventArgs e ) {

      CoordinateMapDialog dialog = new CoordinateMapDialog();
      dialog.AreaPoints = AreaPoints;
      dialog.Point = Point;
      
      // ShowDialog returns a nullable bool. A null result counts as cancel, and Point is left
      // unchanged.
      if( dialog.ShowDialog() ?? false ) {
        Point = dialog.Point;
      }

    }

    private void CleanClick( object sender, RoutedEventArgs e ) {
      // When nulls are not allowed, the Clean button does nothing.
      if( AllowNull ) {
        Point = null;
      }
    }
  }
}
