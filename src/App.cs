/*
 * Sets up the WPF application: the constructor shows a splash screen, schedules it to close and
 * picks the UI culture from the saved Language setting. OnStartup then registers text box
 * behaviour, localized command texts, an extra redo shortcut and a localization resource before
 * running the base startup. The static undo and redo handlers first update the focused element's
 * bindings, then call the shared UndoManager, and mark each routed event as handled.
 */
using System;
using System.Windows;
using LorroRex.Wpf.Localization;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo;
using System.Windows.Input;
using LorroRex.Wpf;
using System.Threading;
using System.Globalization;
using LorroRex.Urwigo.Properties;

namespace LorroRex.Urwigo {
    /// <summary>
    /// Interaction logic for App.xaml.
    /// </summary>
    public partial class App : Application {
        public static App Current {
            get { return (App)Application.Current; }
        }

        public static MainWindow MainWindow {
            // Returns null when no application exists; the cast throws if the main window is not a
            // MainWindow.
            get { return Application.Current == null ? null : (MainWindow)Application.Current.MainWindow; }
        }

        /// <summary>
        /// ExecuteUndo and ExecuteRedo call this first, so the focused element's bindings are
        /// updated before UndoManager acts.
        /// </summary>
        public static void UpdateFocusedElement() {
            DependencyObject focus = Keyboard.FocusedElement as DependencyObject;
            if(focus != null) {
                focus.UpdateBindingsSource();
            }
        }

        public static void ExecuteUndo(object sender, ExecutedRoutedEventArgs e) {
            UpdateFocusedElement();

            LorroRex.Wpf.UndoManager.Undo();

            e.Handled = true;
        }

        public static void ExecuteRedo(object sender, ExecutedRoutedEventArgs e) {
            UpdateFocusedElement();

            LorroRex.Wpf.UndoManager.Redo();

            e.Handled = true;
        }

        public static void CanExecuteUndo(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = LorroRex.Wpf.UndoManager.CanUndo;
            e.Handled = true;
        }

        public static void CanExecuteRedo(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = LorroRex.Wpf.UndoManager.CanRedo;
            e.Handled = true;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so theming is enabled before the
        /// splash screen is created.
        /// </summary>
        private IDisposable m_theming = new EnableThemingInScope(true);
        private SplashScreen m_splash;

        internal App() {
            m_splash = new SplashScreen("/Images/urwigo_splash.png");
            // Passing false means the splash does not close on its own; the callback below closes
            // it with a 0.3 second fade.
            m_splash.Show(false);

            // Closing SplashScreen after launching MainWindow by setting action to Loaded
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                new Action<object>(splashObj => {
                    // Any exception thrown while closing the splash is swallowed, so startup
                    // continues.
                    try {
                        (splashObj as SplashScreen).Close(System.TimeSpan.FromSeconds(0.3));
                    } catch {
                    }
                }),
                System.Windows.Threading.DispatcherPriority.Loaded,
                m_splash
            );

            CultureInfo culture;
            // An empty setting falls back to the current culture; any other value must be a
            // culture name that CultureInfo accepts.
            if(String.IsNullOrEmpty(Settings.Default.Language)) {
                culture = CultureInfo.CurrentCulture;
            } else {
                culture = new CultureInfo(Settings.Default.Language);
            }
            LocalizationManager.Instance.CurrentCulture = culture;
            // The UI culture is read back from the manager after it is set, so the thread uses the
            // manager's value.
            Thread.CurrentThread.CurrentUICulture = LocalizationManager.Instance.CurrentCulture;
        }

        protected override void OnStartup(StartupEventArgs e) {
            TextBoxHelper.Register(TextBoxHelperOptions.CancelEditOnLostFocus
                                 | TextBoxHelperOptions.SelectAllOnFocus);

            ApplicationCommands.Delete.Text = MainWindowRes._Delete;
            ApplicationCommands.Undo.Text = MainWindowRes._Undo;
            ApplicationCommands.Redo.Text = MainWindowRes._Redo;
            // This adds Ctrl+Shift+Z alongside Redo's existing gestures.
            ApplicationCommands.Redo.InputGestures.Add(new KeyGesture(Key.Z, ModifierKeys.Control | ModifierKeys.Shift));

            LocalizationManager.Instance.RegisterUri(new Uri("pack://application:,,,/Urwigo;component/properties.xaml"),
                                                       LorroRex.Urwigo.Localization.Properties.ResourceManager);

            // The base call runs last, so Startup handlers see the texts, gestures and resources
            // already in place.
            base.OnStartup(e);
        }
    }
}
