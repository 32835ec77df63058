/*
 * Hosts one Wherigo cartridge project in the read-only Cartridge property and shows its editors as
 * documents in a docking manager fed by m_documents. Menu commands bound in the constructor lead
 * to the new, open, import, save, compile, build and run helpers. The parameterless open paths
 * first ask CloseCartridge, then load inside a dummy undo group, reset undo history, and call
 * OnOpenCartridge to replace every open document with the cartridge's own. Compile, build and run
 * first pass PrepareBuild validation, and most then go through EnsureCartridgeFilename. Saving
 * rewrites media resource paths relative to the project file, and a dispatcher timer keeps the
 * error list current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using WinForms = System.Windows.Forms;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Urwigo.Controls;
using LorroRex.Wpf;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.ComponentModel;
using AvalonDock;
using LorroRex.Urwigo.Localization;
using System.Security.Permissions;
using LorroRex.Diagrams;
using Groundspeak.Wherigo.ZonesLinker;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Urwigo.Properties;

namespace LorroRex.Urwigo
{
	public partial class MainWindow : Window
    {
#region Properties

        /// <summary>
        /// Backing list for dockingManager.DocumentsSource; the Open* methods search it by a key
        /// before creating a document, so each target gets one document; the close handlers and
        /// OnOpenCartridge remove entries.
        /// </summary>
        private ObservableCollection<DocumentContent> m_documents;


        /// <summary>
        /// Runs ValidateCartridge at ApplicationIdle priority every three seconds; it is created
        /// last in the constructor, after Cartridge has been set, because validation dereferences
        /// Cartridge.
        /// </summary>
        private DispatcherTimer m_validationTimer;

        /// <summary>
        /// Kept between runs so a second Run brings the open player forward instead of starting
        /// another.
        /// </summary>
        private CartridgePlayer m_player;

        /// <summary>
        /// Only this class holds the key, so Cartridge changes only through the private setter,
        /// while bindings such as the code documents' "Cartridge.UserDirectives" path still see
        /// each replacement.
        /// </summary>
        private static readonly DependencyPropertyKey CartridgePropertyKey = DependencyProperty.RegisterReadOnly("Cartridge",
            typeof(WigoCartridge), typeof(MainWindow), new PropertyMetadata(null));

        /// <summary>
        /// Gets the cartridge.
        /// </summary>
        public WigoCartridge Cartridge
        {
            get { return (WigoCartridge)GetValue(CartridgeProperty); }
            private set { SetValue(CartridgePropertyKey, value); }
        }

        public static readonly DependencyProperty CartridgeProperty = CartridgePropertyKey.DependencyProperty;

        /// <summary>
		/// Gets the most recently used files collection.
		/// </summary>
		public MRUCollection MostRecentFiles
		{
			// Creates the settings collection on first use so callers never see null; the new
			// empty collection is only persisted when AddToMru later saves settings.
			get 
            {
				if (Urwigo.Properties.Settings.Default.MostRecentFiles == null)
					Urwigo.Properties.Settings.Default.MostRecentFiles = new MRUCollection();

				return Urwigo.Properties.Settings.Default.MostRecentFiles;
            }
		}
		
		/// <summary>
		/// The default is read from settings once, when the type is initialized; nothing in this
		/// class writes changes back to settings.
		/// </summary>
		public static readonly DependencyProperty IdentifiersAsNamesProperty = DependencyProperty.Register("IdentifiersAsNames", 
			typeof(bool), typeof(MainWindow),
			new PropertyMetadata(Urwigo.Properties.Settings.Default.IdentifiersAsNames));
		
		/// <summary>
		/// Gets or sets a value indicating whether identifers as names or names as identifiers? 
		/// </summary>
		/// <value>
		/// <c>true</c> If identifers as names; otherwize, <c>false</c>.
		/// </value>
		public bool IdentifiersAsNames
		{
			get { return (bool)GetValue(IdentifiersAsNamesProperty); }
			set { SetValue(IdentifiersAsNamesProperty, value); }
		}
		
		/// <summary>
		/// Unlike IdentifiersAsNames, each change is written to settings at once by
		/// OnCompileOnlineChanged; the callback fires only when the value actually changes.
		/// </summary>
		public static readonly DependencyProperty CompileOnlineProperty = DependencyProperty.Register("CompileOnline", 
			typeof(bool), typeof(MainWindow),
			new PropertyMetadata(false, OnCompileOnlineChanged));
		
		/// <summary>
		/// Gets or sets a value indicating whether compile online.
		/// </summary>
		/// <value><c>true</c> if compile online; otherwise, <c>false</c>.</value>
		public bool CompileOnline
		{
			get { return (bool)GetValue(CompileOnlineProperty); }
			set { SetValue(CompileOnlineProperty, value); }
		}

		/// <summary>
		/// Bubbling event, so the handler added in the constructor receives it from any descendant
		/// control.
		/// </summary>
		public static readonly RoutedEvent PropertyItemsSelectedEvent = EventManager.RegisterRoutedEvent("PropertyItemsSelected",
			RoutingStrategy.Bubble, typeof(PropertyItemsSelectedEventHandler), typeof(MainWindow));
		
		/// <summary>
		/// Set after a builder import and cleared by a successful save or by OnOpenCartridge; it
		/// makes CloseCartridge prompt even with no undo history and makes SaveCartridge offer to
		/// copy media.
		/// </summary>
		private bool m_importedUnsaved;
		
		/// <summary>
		/// Reports whether undo is possible; assigned before InitializeComponent so the field is
		/// already set when the markup is loaded.
		/// </summary>
		PropertyWatcher<bool> m_undoWatcher;
		
		public PropertyWatcher<bool> UndoWatcher
		{
			get { return m_undoWatcher; }
		}
#endregion
		
		public MainWindow()
		{			
			m_undoWatcher = new PropertyWatcher<bool>();
			// Each poll copies UndoManager.CanUndo into the watched value.
			m_undoWatcher.CheckValue += delegate(object sender, PropertyWatcherCheckEventArgs e) { e.Value = UndoManager.CanUndo; };
			m_undoWatcher.Start();
		
			InitializeComponent();
			
			// The collection must exist before it is handed to the docking manager, which then
			// mirrors its additions and removals.
			m_documents = new ObservableCollection<DocumentContent>();
            dockingManager.DocumentsSource = m_documents;
			
			this.Loaded += OnLoaded;
			
			CompileOnline = Settings.Default.CompileOnline;
			
			// Undo and redo are handled by static App methods, not by this window.
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, App.ExecuteUndo, App.CanExecuteUndo));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, App.ExecuteRedo, App.CanExecuteRedo));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.New, ExecuteNew));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, ExecuteOpen));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, ExecuteSave));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.SaveAs, ExecuteSaveAs));
			CommandBindings.Add(new CommandBinding(AppCommands.ImportBuilderCartridge, ExecuteImportBuilderCartridge));
			CommandBindings.Add(new CommandBinding(AppCommands.Run, ExecuteRun));
			CommandBindings.Add(new CommandBinding(AppCommands.Compile, ExecuteCompile));
			CommandBindings.Add(new CommandBinding(AppCommands.Build, ExecuteBuild));
			
			// Registered on the window itself so the bubbling event from any nested editor reaches
			// OnPropertyItemsSelected.
			AddHandler(PropertyItemsSelectedEvent, new PropertyItemsSelectedEventHandler(OnPropertyItemsSelected));
			
			// The window is its own data context, so markup binds directly to Cartridge,
			// MostRecentFiles and the other properties.
			DataContext = this;
			
			bool opened = false;
			
			//Open cartridge from file association activation.
			if (AppDomain.CurrentDomain.SetupInformation != null &&
                AppDomain.CurrentDomain.SetupInformation.ActivationArguments != null &&
                AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData != null &&
                AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData.Length == 1)
			{
				// Only a single activation argument is treated as a file path;
				// OpenCartridge(string) is called without CloseCartridge because no cartridge
				// exists yet.
				string arg = AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData[0];
				opened = OpenCartridge(arg);
			}
			
			// A failed or absent file still leaves a fresh empty cartridge, so Cartridge is never
			// null once construction ends.
			if (!opened)
			{
				NewCartridge();
			}

            // This constructor overload starts the timer immediately.
            m_validationTimer = new DispatcherTimer(TimeSpan.FromSeconds(3), DispatcherPriority.ApplicationIdle, new EventHandler(OnValidation), Dispatcher);
		}

        private static void OnCompileOnlineChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Persisted immediately so the choice survives a crash or an unsaved session.
			Urwigo.Properties.Settings.Default.CompileOnline = (bool)e.NewValue;
			Urwigo.Properties.Settings.Default.Save();
		}

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The flag is cleared and saved right after showing About, so it appears only on the
            // first launch.
            if (Urwigo.Properties.Settings.Default.IsFirstRun)
            {
                ShowAbout();
                Urwigo.Properties.Settings.Default.IsFirstRun = false;
                Urwigo.Properties.Settings.Default.Save();
            }
        }

		#region Validation
		void OnValidation(object sender, EventArgs e)
		{
			ValidateCartridge();
		}
		
		bool ValidateCartridge()
		{
			// Returns true when no entry is a non-warning error: two warnings alone give true, one
			// error gives false; the full list is shown either way through errors.DataContext.
			WigoValidationContext context = Cartridge.Validate();
			WigoValidationEntry[] errorList = context.GetErrors();
			errors.DataContext = errorList;
			return !errorList.Any(x => !x.Error.IsWarning);
		}
		#endregion
		
		#region Menu commands
		#region File
		void ExecuteNew(object sender, ExecutedRoutedEventArgs e)
		{
			NewCartridge();
		}
		
		void ExecuteOpen(object sender, ExecutedRoutedEventArgs e)
		{
			OpenCartridge();
		}
		
		void ExecuteSave(object sender, ExecutedRoutedEventArgs e)
		{
			App.UpdateFocusedElement();
			SaveCartridge(false);
		}
		
		void ExecuteSaveAs(object sender, ExecutedRoutedEventArgs e)
		{
			App.UpdateFocusedElement();
			SaveCartridge(true);
		}
		
		void ExecuteCompile(object sender, ExecutedRoutedEventArgs e)
		{
			App.UpdateFocusedElement();
			// The command parameter must be a DeviceType; any other value makes this cast throw.
			CompileCartridge((DeviceType)e.Parameter);
		}

        void ExecuteBuild(object sender, ExecutedRoutedEventArgs e)
		{
			App.UpdateFocusedElement();
			// Only the exact string "UTF8" selects UTF-8 encoding; null or any other parameter
			// selects false.
			BuildCartridge(object.Equals(e.Parameter, "UTF8"));
        }
		
		void ExecuteRun(object sender, ExecutedRoutedEventArgs e)
		{
			App.UpdateFocusedElement();
			RunCartridge();
		}
		
		void ExecuteImportBuilderCartridge(object sender, ExecutedRoutedEventArgs e)
		{
			ImportBuilderCartridge();
		}
        #endregion

        void OnViewCartridge(object sender, RoutedEventArgs e)
        {
            OpenObject(Cartridge);
        }
				
		#region File handling and associated UI
		/// <summary>
		/// Returns true when the current cartridge may be discarded. The prompt appears only when
		/// there is undo history or an unsaved import and force is false; Yes saves and aborts if
		/// the save fails or is cancelled, No discards, and Cancel or closing the box returns
		/// false.
		/// </summary>
		bool CloseCartridge(bool force)
		{
			App.UpdateFocusedElement();
			if ((LorroRex.Wpf.UndoManager.CanUndo || m_importedUnsaved) && !force)
			{
				switch (MessageBox.Show(this, MainWindowRes._SaveChanges, MainWindowRes._SaveChangesTitle,
					MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
				{
					case MessageBoxResult.Yes:
						if (!SaveCartridge(false))
							return false;
						break;
					case MessageBoxResult.No:
						break;
					default:
						return false;
				}
			}
			return true;
		}
		
		bool NewCartridge()
		{			
			if (!CloseCartridge(false))
				return false;

            // Setting the cartridge inside a dummy group, then resetting, keeps the load out of
            // undo history, so CloseCartridge will not later prompt just because a cartridge was
            // loaded.
            using (LorroRex.Wpf.UndoManager.BeginDummyGroup())
            {
                Cartridge = new WigoCartridge();
            }

			LorroRex.Wpf.UndoManager.Reset();
						
			OnOpenCartridge();

			return true;
		}
		
		bool OpenCartridge()
		{			
			if (!CloseCartridge(false))
				return false;
			
			WinForms.OpenFileDialog dialog = new WinForms.OpenFileDialog();
			dialog.Title = MainWindowRes._OpenProjectTitle;
			dialog.Filter = MainWindowRes._OpenProjectFilter;
			
            // GetIWin32Window lets the WinForms dialog be owned by this WPF window.
            if (dialog.ShowDialog(Extensions.GetIWin32Window(this)) != WinForms.DialogResult.OK)
				return false;
				
			return OpenCartridge(dialog.FileName);
		}
		
		/// <summary>
		/// Does not call CloseCartridge; callers must. Any exception from WigoCartridge.Open shows
		/// a generic error and leaves the current cartridge in place; the full path goes to the MRU
		/// list so different spellings of one file collapse to one entry.
		/// </summary>
		bool OpenCartridge(string filename)
		{
            using (LorroRex.Wpf.UndoManager.BeginDummyGroup())
            {
                WigoCartridge cartridge;
                try
                {
                    cartridge = WigoCartridge.Open(filename);
                }
                catch (Exception)
                {
                    MessageBox.Show(this, MainWindowRes._OpenProjectError, MainWindowRes._OpenProjectErrorTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                Cartridge = cartridge;
                AddToMru(Path.GetFullPath(filename));
            }
			LorroRex.Wpf.UndoManager.Reset();
			
			OnOpenCartridge();
			
			return true;
		}
		
		/// <summary>
		/// Moves the file to the front and trims the list to six: opening a seventh file drops the
		/// oldest, while reopening the fourth entry only moves it to the top.
		/// </summary>
		void AddToMru(string filename)
		{
			MRUCollection mostRecentFiles = MostRecentFiles;
			
			mostRecentFiles.Remove(filename);
			mostRecentFiles.Insert(0, filename);
			
			while (mostRecentFiles.Count > 6)
				mostRecentFiles.RemoveAt(mostRecentFiles.Count - 1);
			
			Urwigo.Properties.Settings.Default.Save();
		}
		
		void OnMRUClick(object sender, RoutedEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			// Each MRU menu item carries its file path as the header text.
			string filename = (string)item.Header;
			if (CloseCartridge(false))
				OpenCartridge(filename);
		}
		
		/// <summary>
		/// For compiled or built outputs (isCartridge false) it refuses a target whose full path
		/// equals the project file, compared ignoring case. It then asks before using an unexpected
		/// extension, defaulting to No: "game.zip" against ".gwz" prompts, while "GAME.GWZ" passes.
		/// </summary>
		bool CheckSaveExtension(string filename, string extension, bool isCartridge)
		{
			if (!isCartridge && Cartridge.Filename != null && Path.GetFullPath(filename).Equals(
					Path.GetFullPath(Cartridge.Filename), StringComparison.CurrentCultureIgnoreCase))
			{
				MessageBox.Show(App.MainWindow, MainWindowRes._TryingOverwriteProject,
				                MainWindowRes._TryingOverwriteProjectTitle, 
				                MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}
			
			if (!Path.GetExtension(filename).Equals(extension, StringComparison.CurrentCultureIgnoreCase) && 
				MessageBox.Show(App.MainWindow, 
					string.Format(MainWindowRes._SaveExtension, Path.GetExtension(filename)),
					MainWindowRes._SaveExtensionTitle, 
					MessageBoxButton.YesNo, 
					MessageBoxImage.Question, 
					MessageBoxResult.No
					) != MessageBoxResult.Yes)
			{
				return false;
			}
			
			return true;
		}

        /// <summary>
        /// Order is validate, ensure saved, pick output, check extension, then build; online
        /// settings and credentials are copied from user settings on every compile, and the
        /// compiler's Build result is returned.
        /// </summary>
        bool CompileCartridge(DeviceType deviceType)
		{
			if (!PrepareBuild())
				return false;
			
			if (!EnsureCartridgeFilename())
				return false;
			
			CartridgeCompiler compiler = new CartridgeCompiler();
			compiler.CompileOnline = Urwigo.Properties.Settings.Default.CompileOnline;
			compiler.Username = Urwigo.Properties.Settings.Default.OnlineUsername;
			compiler.Password = Urwigo.Properties.Settings.Default.OnlinePassword;
			
			WinForms.SaveFileDialog dialog = new WinForms.SaveFileDialog();
			dialog.Title = MainWindowRes._CompileCartridgeTitle;
			dialog.Filter = MainWindowRes._CompileCartridgeFilter;
			
            if (dialog.ShowDialog(Extensions.GetIWin32Window(this)) != WinForms.DialogResult.OK)
                return false;
				
			if (!CheckSaveExtension(dialog.FileName, ".gwc", false))
				return false;
			
			return compiler.Build(Cartridge, deviceType, dialog.FileName, false);
		}
		
		bool BuildCartridge(bool utf8Encoding)
		{
			if (!PrepareBuild())
				return false;
			
			// Packaging needs a saved project only when SaveOnBuild is on; otherwise an unsaved
			// cartridge can be packaged directly.
			if (Urwigo.Properties.Settings.Default.SaveOnBuild && !EnsureCartridgeFilename())
				return false;
			
			WinForms.SaveFileDialog dialog = new WinForms.SaveFileDialog();
			dialog.Title = MainWindowRes._BuildCartridgeTitle;
			dialog.Filter = MainWindowRes._BuildCartridgeFilter;
			
			if (dialog.ShowDialog(Extensions.GetIWin32Window(this)) != WinForms.DialogResult.OK)
				return false;
				
			if (!CheckSaveExtension(dialog.FileName, ".gwz", false))
				return false;
			
			try
			{
				// Any packaging exception is shown with its message and reported as failure.
				Cartridge.BuildPackage(dialog.FileName, false, utf8Encoding);
			}
			catch (Exception err)
			{
				MessageBox.Show(App.MainWindow, string.Format(MainWindowRes._BuildCartridgeError, err.Message),
				                MainWindowRes._BuildCartridgeErrorTitle,
				                MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}
			
			return true;
		}
		
		bool RunCartridge()
		{
			if (!PrepareBuild())
				return false;
			
			// A still-open player is only brought forward; it keeps the cartridge it was opened
			// with.
			if (m_player != null && m_player.IsOpen)
			{
				m_player.BringForward();
			}
			else
			{
				// Only starting a new player requires a saved project; credentials are copied now,
				// so later settings changes do not reach a running player.
				if (!EnsureCartridgeFilename())
					return false;
				
				m_player = new CartridgePlayer();
				m_player.CompileOnline = Urwigo.Properties.Settings.Default.CompileOnline;
				m_player.Username = Urwigo.Properties.Settings.Default.OnlineUsername;
				m_player.Password = Urwigo.Properties.Settings.Default.OnlinePassword;
			
				m_player.Open(Cartridge);
			}
			
			return true;
		}
		
		/// <summary>
		/// With no filename it asks first and then saves; with a filename it saves silently only
		/// when SaveOnBuild is set. Returns false if the user cancels or the save fails.
		/// </summary>
		public bool EnsureCartridgeFilename()
		{
			if (Cartridge.Filename == null)
			{
				if (MessageBox.Show(this, MainWindowRes._EnsureSaved, MainWindowRes._EnsureSavedTitle, 
						MessageBoxButton.OKCancel, MessageBoxImage.Information) != MessageBoxResult.OK)
					return false;
				
				if (!SaveCartridge(false))
					return false;
			}
			else if (Urwigo.Properties.Settings.Default.SaveOnBuild)
			{
				if (!SaveCartridge(false))
					return false;
			}
			
			return true;
		}
		
		bool PrepareBuild()
		{
            // Validation also refreshes the error list, so the user sees why the project cannot
            // run.
            if (!ValidateCartridge())
            {
                MessageBox.Show(this, MainWindowRes._ProjectCannotRun, MainWindowRes._ProjectCannotRunTitle,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

			return true;
		}
		
		bool ImportBuilderCartridge()
		{
			if (!CloseCartridge(false))
				return false;
			
			WinForms.OpenFileDialog dialog = new WinForms.OpenFileDialog();
			dialog.Title = MainWindowRes._ImportBuilderCartridgeTitle;
			dialog.Filter = MainWindowRes._ImportBuilderCartridgeFilter;
			
			if (dialog.ShowDialog(Extensions.GetIWin32Window(this)) != WinForms.DialogResult.OK)
				return false;
				
            return ImportBuilderCartridge(dialog.FileName);
		}

        /// <summary>
        /// Imports into a fresh cartridge so a failed import leaves the current one untouched;
        /// BuilderImportException supplies the line and character for the detailed message. Does
        /// not call CloseCartridge itself.
        /// </summary>
        public bool ImportBuilderCartridge(string filename)
        {
            using (LorroRex.Wpf.UndoManager.BeginDummyGroup())
            {
                WigoCartridge cartridge = new WigoCartridge();
                try
                {
                    cartridge.ImportWherigoBuilderCartridge(filename);
                }
                catch (BuilderImportException err)
                {
                    MessageBox.Show(this, string.Format(MainWindowRes._ImportBuilderCartridgeErrorDetailed, err.Line, err.Character, err.Message), MainWindowRes._ImportBuilderCartridgeErrorTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                catch (Exception)
                {
                    MessageBox.Show(this, MainWindowRes._ImportBuilderCartridgeError, MainWindowRes._ImportBuilderCartridgeErrorTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                
                Cartridge = cartridge;
            }
			LorroRex.Wpf.UndoManager.Reset();
			
			OnOpenCartridge();
			
			// Must follow OnOpenCartridge, which clears this flag.
			m_importedUnsaved = true;
			
			return true;
		}
		#endregion

		void OnOpenCartridge()
		{
            // Each pass takes index 0, so closing a document must remove it from m_documents, as
            // the docking-manager close handlers do, or the loop would not advance; a refused
            // close throws.
            while (m_documents.Count > 0)
            {
                if (!m_documents[0].Close())
                    throw new ApplicationException();
            }

			m_importedUnsaved = false;

			// Clears the property panel so it holds no objects from the previous cartridge.
			properties.SelectedItems = null;

			DocumentContent content = OpenObject(Cartridge);
			Keyboard.Focus(content);

            ValidateCartridge();
		}
		
		bool SaveCartridge(bool saveAs)
		{
			bool saved;
			// Captured before the filename can change, so existing relative media paths still
			// resolve against the old project directory after Save As moves the project.
			string mediaDirectory = Cartridge.Filename == null ? null : Path.GetDirectoryName(Path.GetFullPath(Cartridge.Filename));
			while (true)
			{
				// A failed save sets saveAs and loops back here, so the user picks another
				// location; cancelling that dialog returns false.
				if (saveAs || Cartridge.Filename == null)
				{
					WinForms.SaveFileDialog dialog = new WinForms.SaveFileDialog();
					dialog.Title = MainWindowRes._SaveProjectTitle;
					dialog.Filter = MainWindowRes._SaveProjectFilter;
					dialog.FileName = Cartridge.Filename;
							
					if (dialog.ShowDialog(Extensions.GetIWin32Window(this)) != WinForms.DialogResult.OK)
						return false;
					
					if (!CheckSaveExtension(dialog.FileName, ".urwigo", true))
						return false;
					
					Cartridge.Filename = dialog.FileName;
				}
				
				// Path rewrites run in a named undo group so that, if Cartridge.Save throws, Undo
				// reverts them before retrying.
				using (LorroRex.Wpf.UndoManager.BeginGroup("MakeMediaRelative"))
				{
					bool copy = false;
					// The copy offer only appears for an unsaved import, whose media usually lives
					// outside the project folder.
					if (m_importedUnsaved)
					{
						if (MessageBox.Show(this, MainWindowRes._SaveMediaCopy,
								MainWindowRes._SaveMediaCopyTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
						{
							copy = true;
						}
					}
								
					MakeMediaRelative(copy, mediaDirectory);
				}			
				
				try
				{
					Cartridge.Save();
					m_importedUnsaved = false;
					saved = true;
					// Resetting history after a successful save means CloseCartridge treats the
					// cartridge as unchanged.
					LorroRex.Wpf.UndoManager.Reset();	
				}
				catch (Exception err)
				{
					LorroRex.Wpf.UndoManager.Undo();
					MessageBox.Show(this, 
						string.Format(MainWindowRes._SaveProjectError, err.Message),
						MainWindowRes._SaveProjectErrorTitle, 
						MessageBoxButton.OK, 
						MessageBoxImage.Error);
					saveAs = true;
					continue;
				}
				break;
			}
			return saved;
		}

        /// <summary>
        /// True copies the file beside the project, false keeps a reference, null gives up and
        /// makes MakeRelative return null.
        /// </summary>
        public delegate bool? MakeRelativeCallback();

        /// <summary>
        /// Sends every resource of every media through MakeRelative with one fixed answer; any
        /// resource that cannot be placed keeps its old filename and sets failed, and one error box
        /// is shown after the loop.
        /// </summary>
        void MakeMediaRelative(bool copy, string mediaDirectory)
        {
            bool failed = false;
            MakeRelativeCallback callback = null;

            // mediaDirectory is null for a never-saved cartridge, so the directory of the
            // just-chosen file is used; Path.Combine returns an already rooted resource path
            // unchanged.
            string filepath = mediaDirectory ?? Path.GetDirectoryName(Path.GetFullPath(Cartridge.Filename));

            foreach (WigoMedia media in Cartridge.Media)
            {
                foreach (WigoResource resource in media.Resources)
                {
                    string absolutePath = Path.Combine(filepath, resource.Filename);

                    if (callback == null)
                    {
                        callback = delegate() { return copy; };
                    }

                    // silentErrors is true so copy failures are gathered into the single message
                    // below instead of one box per file.
                    string newRelative = MakeRelative(absolutePath, callback, true);

                    if (newRelative != null)
                    {
                        resource.Filename = newRelative;
                    }
                    else
                    {
                        failed = true;
                    }
                }
            }

            if (failed)
            {
                MessageBox.Show(this, MainWindowRes._CopyError, MainWindowRes._CopyErrorTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
		
		void OnViewList(object sender, RoutedEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			OpenList((ListType)item.Tag);
		}
		
		public void OpenDiagram(WigoObjectBase targetObject, EventAction action, params ActionBase[] selection)
		{
            // Diagram documents are keyed by target object and event action together.
            DiagramDocument document = m_documents.OfType<DiagramDocument>().Where(
                x => ((x.TargetObject == targetObject) && (x.Action == action))).FirstOrDefault();

            if (document == null)
            {
                document = new DiagramDocument();
                document.SetTarget(targetObject, action);

                m_documents.Add(document);
            }

            if (selection.Length > 0)
            {
                // Selection is deferred to Loaded priority so it runs after a newly added document
                // has loaded; Clone gives the deferred call its own array.
                Dispatcher.BeginInvoke(new Action<DiagramDocument, ActionBase[]>(
                    (_doc, _selection) =>
                    {
                        _doc.SelectActions(_selection);
                    }
                ), DispatcherPriority.Loaded, document, selection.Clone());
            }

            dockingManager.ActiveDocument = document;
		}
		
		CodeDocument OpenCodeDocument(string title, string propertyPath)
		{
            // Code documents are keyed by the binding path stored in Tag; because the binding
            // source is this window, replacing Cartridge updates the shown code.
            CodeDocument document = m_documents.OfType<CodeDocument>().Where(x => x.Tag.Equals(propertyPath)).FirstOrDefault();

			if (document == null)
			{
                document = new CodeDocument();
				document.SetBinding(CodeDocument.CodeProperty, new Binding() { Source = this, Path = new PropertyPath(propertyPath) });
				document.Tag = propertyPath;
				document.Title = title;

                m_documents.Add(document);
			}
			
            dockingManager.ActiveDocument = document;
			
			return document;
		}
		
		CodeDocument OpenUserDirectives()
		{
			return OpenCodeDocument(MainWindowRes._UserDirectivesTitle, "Cartridge.UserDirectives");
		}
		
		CodeDocument OpenUserFunctions()
		{
			return OpenCodeDocument(MainWindowRes._UserFunctionsTitle, "Cartridge.UserFunctions");
		}
		
		void OnUserDirectives(object sender, RoutedEventArgs e)
		{
			OpenUserDirectives();
		}
		
		void OnUserFunctions(object sender, RoutedEventArgs e)
		{
			OpenUserFunctions();
		}

        public DocumentContent OpenObject(object obj)
        {
            return OpenObject(obj, null);
        }

        /// <summary>
        /// The two cartridge code properties open code editors; anything else opens a properties
        /// document keyed by reference equality with obj.
        /// </summary>
        public DocumentContent OpenObject(object obj, object property)
        {
            if (obj is WigoCartridge)
            {
                if (property == WigoCartridge.UserDirectivesProperty)
                    return OpenUserDirectives();

                if (property == WigoCartridge.UserFunctionsProperty)
                    return OpenUserFunctions();
            }

            PropertiesDocument document = m_documents.OfType<PropertiesDocument>().Where(
                x => x.SelectedItem == obj).FirstOrDefault();

			if (document == null)
			{
                document = new PropertiesDocument();
                document.SelectedItem = obj;

                m_documents.Add(document);
			}
			
            dockingManager.ActiveDocument = document;
			
			return document;
		}
		
		public void OpenList(ListType listType)
		{
            ListDocument document = m_documents.OfType<ListDocument>().Where(x => x.ListType == listType).FirstOrDefault();

			if (document == null)
			{
                document = new ListDocument();
                document.ListType = listType;

                m_documents.Add(document);
			}
			
            dockingManager.ActiveDocument = document;
		}

        /// <summary>
        /// Ignores selections raised inside a pane whose selected item is the PropertiesDock, so
        /// the panel does not react to itself; it assigns only when either side is null or the
        /// items differ in order or content.
        /// </summary>
        void OnPropertyItemsSelected(object sender, PropertyItemsSelectedEventArgs e)
		{
			DependencyObject source = e.OriginalSource as DependencyObject;
			DockablePane pane = Extensions.TryFindVisualParent<DockablePane>(source);
			if (pane == null || !(pane.SelectedItem is PropertiesDock))
			{
				if (properties.SelectedItems == null || e.Items == null ||
				    !properties.SelectedItems.Cast<object>().SequenceEqual(e.Items.Cast<object>()))
				{
					properties.SelectedItems = e.Items;
				}
			}
		}
		
		void OnUrlClick(object sender, RoutedEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			// Each link menu item carries its target in Tag.
			LorroRex.Diagnostics.ProcessHelpers.Open((string)item.Tag);
		}
		
		void Settings_Click(object sender, RoutedEventArgs e)
		{
			SettingsWindow win = new SettingsWindow();
			win.Owner = this;
			win.ShowDialog();
		}
		
		void Exit_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		
		void OnChangeLog(object sender, RoutedEventArgs e)
		{
            ChangeLogWindow win = new ChangeLogWindow();
			win.Owner = this;
			win.ShowDialog();
		}
		
		void OnAbout(object sender, RoutedEventArgs e)
		{
			ShowAbout();
		}
		
		void ShowAbout()
		{
			AboutDialog dlg = new AboutDialog();
			dlg.Owner = this;
		    dlg.ShowDialog();
		}
		#endregion

        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing is cancelled when the user cancels the save prompt or the save fails.
            base.OnClosing(e);

            e.Cancel = !CloseCartridge(false);
        }

        private void dockingManager_RequestDocumentClose(object sender, RequestDocumentCloseEventArgs e)
        {
            // Keeps m_documents in step with the docking manager when a document close is not
            // cancelled.
            if (!e.Cancel)
                m_documents.Remove(e.DocumentToClose);
        }

        private void dockingManager_DocumentClosing(object sender, CancelEventArgs e)
        {
            // Removes the active document, on the assumption that it is the one being closed.
            if (!e.Cancel)
                m_documents.Remove((DocumentContent)dockingManager.ActiveDocument);
        }

        /// <summary>
        /// Adds without the duplicate lookup the Open* methods perform.
        /// </summary>
        public void OpenDocument(DocumentContent doc)
        {
            m_documents.Add(doc);
            dockingManager.ActiveDocument = doc;
        }

        /// <summary>
        /// A file already in the project directory returns its bare name, compared
        /// case-sensitively. Otherwise the callback decides: true copies it into the project
        /// directory under a unique name and returns that name, saving first if needed; false
        /// returns a path relative to the project, or the absolute path when the project is
        /// unsaved; null returns null.
        /// </summary>
        public string MakeRelative(string filename, MakeRelativeCallback callback, bool silentErrors)
        {
            string path = Cartridge.Filename == null ? null : System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Cartridge.Filename));
            filename = System.IO.Path.GetFullPath(filename);

            if (path != null && path == System.IO.Path.GetDirectoryName(filename))
                return System.IO.Path.GetFileName(filename);

            bool? copy = callback();

            if (copy == true)
            {
                string uniqueFilename;
                string relativeFilename;

                if (Cartridge.Filename == null && !EnsureCartridgeFilename())
                    return null;

                try
                {
                    uniqueFilename = LorroRex.IO.FileUtils.CreateUniqueFilename(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Cartridge.Filename)), System.IO.Path.GetFileName(filename)));
                    System.IO.File.Copy(filename, uniqueFilename);
                    relativeFilename = System.IO.Path.GetFileName(uniqueFilename);
                }
                catch (IOException err)
                {
                    // An IOException during copy returns null and shows a message unless
                    // silentErrors is set.
                    if (!silentErrors)
                        MessageBox.Show(App.MainWindow, string.Format(MainWindowRes._FileCopyError, err.Message),
                            MainWindowRes._FileCopyErrorTitle,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    relativeFilename = null;
                }

                return relativeFilename;
            }
            else if (copy == false)
            {
                if (path != null)
                    return LorroRex.IO.FileUtils.RelativePathTo(path, filename);
                else
                    return filename;
            }
            else
            {
                return null;
            }
        }
    }
}
