/*
 * Keeps a cartridge's StartingLocation and the internal nullable LocationValue property in step in
 * both directions. Assigning Value copies the cartridge's location into LocationValue. Changing
 * LocationValue writes it back into the cartridge. The shared m_valueChanging flag stops each
 * change handler from reacting to the change the other one makes.
 */
using System.Windows;
using System.Windows.Controls;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Controls {
  /// <summary>
  /// Interaction logic for CartridgeStartingLocationEditor.xaml
  /// </summary>
  public partial class CartridgeStartingLocationEditor : UserControl {
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register( "Value", typeof( WigoCartridge ), typeof( CartridgeStartingLocationEditor ), new PropertyMetadata( null, OnValueChanged ) );
    public WigoCartridge Value {
      get { return ( WigoCartridge ) GetValue( ValueProperty ); }
      set { SetValue( ValueProperty, value ); }
    }

    /// <summary>
    /// Holds a mirror of Value.StartingLocation. Any change to it from outside the Value handler is
    /// written into the cartridge.
    /// </summary>
    internal static readonly DependencyProperty LocationValueProperty = DependencyProperty.Register( "LocationValue", typeof( WigoCoordinate? ), typeof( CartridgeStartingLocationEditor ), new PropertyMetadata( null, OnLocationValueChanged ) );
    internal WigoCoordinate? LocationValue {
      get { return ( WigoCoordinate? ) GetValue( LocationValueProperty ); }
      set { SetValue( LocationValueProperty, value ); }
    }

    /// <summary>
    /// Set only while one handler is updating the other property. The finally blocks clear it again
    /// even if the update throws.
    /// </summary>
    bool m_valueChanging = false;

    public CartridgeStartingLocationEditor() {
      InitializeComponent();
    }

    private static void OnLocationValueChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      CartridgeStartingLocationEditor ctl = ( CartridgeStartingLocationEditor ) d;
      if( !ctl.m_valueChanging ) {
        ctl.m_valueChanging = true;
        try {
          // Requires Value to be non-null here, because the new location is stored directly on the
          // cartridge.
          ctl.Value.StartingLocation = ( WigoCoordinate? ) e.NewValue;
        }
        finally {
          ctl.m_valueChanging = false;
        }
      }
    }

    private static void OnValueChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      CartridgeStartingLocationEditor ctl = ( CartridgeStartingLocationEditor ) d;
      WigoCartridge cartridge = ( WigoCartridge ) e.NewValue;
      // The starting location is read only when Value is assigned. A null cartridge clears
      // LocationValue.
      if( !ctl.m_valueChanging ) {
        ctl.m_valueChanging = true;
        try {
          if( cartridge == null ) {
            ctl.LocationValue = null;
          }
          else {
            ctl.LocationValue = cartridge.StartingLocation;
          }
        }
        finally {
          ctl.m_valueChanging = false;
        }
      }
    }
  }
}
