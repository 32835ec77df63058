/*
 * Modal map picker for one optional coordinate, built on the Maps WPF control. The constructor
 * restores the map's center, zoom and mode from application settings, and OnOK saves them again.
 * Point and the pushpin stay in step: setting Point creates, moves or removes the pin through
 * OnPointChanged. A near-stationary click on the map sets Point to the clicked location. Dragging
 * the pin moves it and updates Point, with m_ignorePointChange suppressing the callback meanwhile.
 * Zones from the main window's cartridge can be drawn as polygons and framed in the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Maps.MapControl.WPF;
using System.Collections.ObjectModel;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using DataTransferEventArgs = System.Windows.Data.DataTransferEventArgs;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Controls {
  [System.Runtime.InteropServices.ComVisible( true )]
  public partial class CoordinateMapDialog {
    public static readonly DependencyProperty AllowNullProperty = DependencyProperty.Register( "AllowNull", typeof( bool ), typeof( CoordinateMapDialog ), new PropertyMetadata( false ) );
    public bool AllowNull {
      get { return ( bool ) GetValue( AllowNullProperty ); }
      set { SetValue( AllowNullProperty, value ); }
    }

    public static readonly DependencyProperty AreaPointsProperty = DependencyProperty.Register( "AreaPoints", typeof( IEnumerable<WigoCoordinate> ), typeof( CoordinateMapDialog ), new PropertyMetadata() );
    public IEnumerable<WigoCoordinate> AreaPoints {
      get { return ( IEnumerable<WigoCoordinate> ) GetValue( AreaPointsProperty ); }
      set { SetValue( AreaPointsProperty, value ); }
    }

    public static readonly DependencyProperty PointProperty = DependencyProperty.Register( "Point", typeof( WigoCoordinate? ), typeof( CoordinateMapDialog ), new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPointChanged ) );
    public WigoCoordinate? Point {
      get { return ( WigoCoordinate? ) GetValue( PointProperty ); }
      set { SetValue( PointProperty, value ); }
    }

    /// <summary>
    /// Null whenever Point is null. It is created on the first non-null Point.
    /// </summary>
    Pushpin m_pin;
    /// <summary>
    /// Tracks the polygons added to the map so UpdateZones can remove them before redrawing.
    /// </summary>
    List<MapPolygon> m_zones = new List<MapPolygon>();
    Microsoft.Maps.MapControl.WPF.Map m_map;
    /// <summary>
    /// Offset from the grab position to the pin's anchor, in viewport coordinates, for the current
    /// drag.
    /// </summary>
    Vector m_mouseToPin;
    /// <summary>
    /// A counter rather than a flag, so nested increments still suppress OnPointChanged until every
    /// one is undone.
    /// </summary>
    int m_ignorePointChange;
    Point m_mouseDownPt;

    public CoordinateMapDialog() {
      InitializeComponent();

      m_map = map.Map;
      m_map.MouseDown += m_map_MouseDown;
      m_map.MouseUp += m_map_MouseUp;
      // The settings store the center as a Point, with X as latitude and Y as longitude, the same
      // way OnOK writes it.
      m_map.Center = new Location( Properties.Settings.Default.DefaultMapsCenter.X, Properties.Settings.Default.DefaultMapsCenter.Y );
      m_map.ZoomLevel = Properties.Settings.Default.DefaultMapsZoom;
      // An unrecognized id leaves the control's default mode in place.
      switch( Properties.Settings.Default.DefaultMapTypeId ) {
      case "hybrid":
        m_map.Mode = new AerialMode( true );
        break;
      case "satellite":
        m_map.Mode = new AerialMode( false );
        break;
      case "roads":
        m_map.Mode = new RoadMode();
        break;
      }

      // Draws zones according to the checkbox's initial state.
      UpdateZones();
    }


    private void m_map_MouseDown( object sender, MouseButtonEventArgs e ) {
      m_mouseDownPt = e.GetPosition( m_map );
    }

    private void m_map_MouseUp( object sender, MouseButtonEventArgs e ) {
      Point pt = e.GetPosition( m_map );

      // Separates a click from a pan. For example, press at (100,100) and release at (101,101)
      // gives a distance of about 1.41, which is within 2, so Point is set. Release at (104,100)
      // gives 4, so the move is treated as map panning and ignored.
      if( ( m_mouseDownPt - pt ).Length <= 2d ) {
        Location loc = m_map.ViewportPointToLocation( pt );
        Point = new WigoCoordinate( loc.Latitude, loc.Longitude );
      }
    }

    private static void OnPointChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      CoordinateMapDialog ctl = ( CoordinateMapDialog ) d;
      ctl.OnPointChanged();
    }

    private void OnPointChanged() {
      // Skipped while the drag handler writes Point, because the pin has already been placed.
      if( m_ignorePointChange > 0 )
        return;

      if( Point == null ) {
        if( m_pin != null ) {
          map.Map.Children.Remove( m_pin );
          m_pin = null;
        }
      }
      else {
        if( m_pin == null ) {
          m_pin = new Pushpin();
          // A z-index of 10 keeps the pin above the zone polygons, which use the default of 0.
          Panel.SetZIndex( m_pin, 10 );
          m_map.Children.Add( m_pin );
          m_pin.MouseDown += m_pin_MouseDown;
          m_pin.MouseUp += m_pin_MouseUp;
          m_pin.LostMouseCapture += m_pin_LostMouseCapture;
        }

        m_pin.Location = new Location( Point.Value.Latitude, Point.Value.Longitude );
      }
    }

    private void m_pin_LostMouseCapture( object sender, MouseEventArgs e ) {
      // Every drag ends here, whether by mouse up or by any other loss of capture, so MouseMove is
      // unsubscribed in one place.
      m_map.MouseMove -= m_map_MouseMove;
    }

    private void m_pin_MouseUp( object sender, MouseButtonEventArgs e ) {
      // Marking the event handled stops it from bubbling to the map's MouseUp, which would
      // otherwise treat the release as a click and place the point.
      e.Handled = true;
      m_pin.ReleaseMouseCapture();
    }

    private void m_pin_MouseDown( object sender, MouseButtonEventArgs e ) {
      e.Handled = true;
      // Subscribes to MouseMove only if capture succeeded.
      if( m_pin.CaptureMouse() ) {
        m_map.MouseMove += m_map_MouseMove;
        // For example, with the pin at (200,150) and the press at (205,160), the offset is
        // (-5,-10). Moving the cursor to (305,160) then places the pin at (300,150), so the pin
        // does not jump under the cursor.
        m_mouseToPin = System.Windows.Point.Subtract( m_map.LocationToViewportPoint( m_pin.Location ), e.GetPosition( m_map ) );
      }
    }

    private void m_map_MouseMove( object sender, MouseEventArgs e ) {
      e.Handled = true;
      // Moves the pin before Point changes, which is why OnPointChanged can safely skip its work.
      m_pin.Location = m_map.ViewportPointToLocation( System.Windows.Point.Add( e.GetPosition( m_map ), m_mouseToPin ) );

      m_ignorePointChange++;
      try {
        Point = new WigoCoordinate( m_pin.Location.Latitude, m_pin.Location.Longitude );
      }
      finally {
        m_ignorePointChange--;
      }
    }

    #region Event Handlers
    private void OnOK( object sender, RoutedEventArgs e ) {
      // Saves the center as (latitude, longitude), matching how the constructor reads it.
      Properties.Settings.Default.DefaultMapsCenter = new Point( m_map.Center.Latitude, m_map.Center.Longitude );
      Properties.Settings.Default.DefaultMapsZoom = m_map.ZoomLevel;
      if( m_map.Mode is AerialMode ) {
        // Labels set to true maps back to "hybrid", the inverse of the constructor's switch.
        Properties.Settings.Default.DefaultMapTypeId = ( ( AerialMode ) m_map.Mode ).Labels ? "hybrid" : "satellite";
      }
      else {
        Properties.Settings.Default.DefaultMapTypeId = "roads";
      }
      Properties.Settings.Default.Save();
      // Settings are saved only on OK. Cancel just closes the dialog.
      DialogResult = true;
    }

    private void OnCancel( object sender, RoutedEventArgs e ) {
      DialogResult = false;
    }

    private void OnShowZones( object sender, EventArgs e ) {
      UpdateZones();
    }

    private void UpdateZones() {
      // Clearing first keeps repeated calls or checkbox toggles from stacking duplicate polygons.
      foreach( MapPolygon polygon in m_zones ) {
        m_map.Children.Remove( polygon );
      }
      m_zones.Clear();

      if( showZones.IsChecked ?? false ) {
        // Builds one polygon per cartridge zone, with one vertex per zone point.
        foreach( WigoZone zone in App.MainWindow.Cartridge.Zones ) {
          MapPolygon polygon = new MapPolygon();
          polygon.Locations = new LocationCollection();
          foreach( WigoCoordinate pt in zone.Points ) {
            polygon.Locations.Add( new Location( pt.Latitude, pt.Longitude ) );
          }
          // Arguments are alpha, red, green and blue, giving a half-transparent red fill.
          polygon.Fill = new SolidColorBrush( Color.FromScRgb( 0.5f, 1.0f, 0f, 0f ) );
          polygon.Stroke = new SolidColorBrush( Colors.Black );
          polygon.StrokeThickness = 0.5d;
          m_map.Children.Add( polygon );
          m_zones.Add( polygon );
        }
      }
    }

    private void OnCenterZones( object sender, EventArgs e ) {
      ObservableCollection<WigoZone> zones = App.MainWindow.Cartridge.Zones;
      // With no zones, the view stays as it is.
      if( zones.Count > 0 ) {
        var locations = from zone in zones
                        from pt in zone.Points
                        select new Location( pt.Latitude, pt.Longitude );
        LocationRect rect = new LocationRect( locations.ToArray() );
        // Width is the longitude span. It is zero when every point shares one longitude, for
        // example a single point, and then the view is not changed.
        if( rect.Width != 0d ) {
          m_map.SetView( rect );
        }
      }
    }

    private void OnCenterPoints( object sender, EventArgs e ) {
      if( Point != null ) {
        // Centers on the point at a fixed zoom level of 15. With no point, the view stays as it
        // is.
        m_map.SetView( new Location( Point.Value.Latitude, Point.Value.Longitude ), 15d );
      }
    }
    #endregion

  }
}
