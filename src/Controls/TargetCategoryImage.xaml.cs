/*
 * Shows a small icon for the category of a Wherigo object. Setting Target runs UpdateImage, which
 * tests the object's type against a fixed list and loads the matching image from /Images.
 */
namespace LorroRex.Urwigo.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using LorroRex.Urwigo.Wherigo;

    /// <summary>
    /// An Image whose Source follows Target. Source is recomputed only when Target changes, not
    /// when the object itself changes.
    /// </summary>
    public class TargetCategoryImage : Image
    {
        #region Dependency Properties
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(WigoObjectBase), typeof(TargetCategoryImage), new PropertyMetadata(null, OnTargetChanged));
        #endregion

        #region Properties

        public WigoObjectBase Target
        {
            get { return (WigoObjectBase)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        #endregion
        #region Event Handler

        /// <summary>
        /// Runs for every new Target value, including null.
        /// </summary>
        private static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TargetCategoryImage img = (TargetCategoryImage)d;
            img.UpdateImage();
        }

        /// <summary>
        /// The tests run in order and the first match wins, so if one listed type derives from
        /// another, the earlier test decides. A null Target or any unlisted type sets Source to
        /// null, leaving the image empty. Each change creates a new BitmapImage from a relative
        /// URI; for example, a WigoZone target loads zones_16.png.
        /// </summary>
        private void UpdateImage()
        {
            WigoObjectBase target = this.Target;
            if (target is WigoCharacter)
            {
                this.Source = new BitmapImage(new Uri("/Images/characters_16.png", UriKind.Relative));
            }
            else if (target is WigoItem)
            {
                this.Source = new BitmapImage(new Uri("/Images/items_16.png", UriKind.Relative));
            }
            else if (target is WigoZone)
            {
                this.Source = new BitmapImage(new Uri("/Images/zones_16.png", UriKind.Relative));
            }
            else if (target is WigoTask)
            {
                this.Source = new BitmapImage(new Uri("/Images/tasks_16.png", UriKind.Relative));
            }
            else if (target is WigoVariable)
            {
                this.Source = new BitmapImage(new Uri("/Images/variables_16.png", UriKind.Relative));
            }
            else if (target is WigoMedia)
            {
                this.Source = new BitmapImage(new Uri("/Images/media_16.png", UriKind.Relative));
            }
            else if (target is WigoInput)
            {
                this.Source = new BitmapImage(new Uri("/Images/inputs_16.png", UriKind.Relative));
            }
            else if (target is WigoTimer)
            {
                this.Source = new BitmapImage(new Uri("/Images/timers_16.png", UriKind.Relative));
            }
            else if (target is WigoCartridge)
            {
                this.Source = new BitmapImage(new Uri("/Images/cartridge_16.png", UriKind.Relative));
            }
            else if (target is WigoPlayer)
            {
                this.Source = new BitmapImage(new Uri("/Images/player_16.png", UriKind.Relative));
            }
            else
            {
                this.Source = null;
            }
        }
        #endregion
    }
}
