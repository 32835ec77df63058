/*
 * A content control with a second content slot, AltContent, that is a dependency property so it
 * can be bound, styled and templated; it defaults to null.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroRex.Urwigo.Controls
{
	public class AltContentControl : ContentControl
	{
		public static readonly DependencyProperty AltContentProperty = DependencyProperty.Register( "AltContent", typeof( object ), typeof( AltContentControl ), new PropertyMetadata( null ) );

		public object AltContent
		{
			get { return GetValue( AltContentProperty ); }
			set { SetValue( AltContentProperty, value ); }
		}
	}
}
