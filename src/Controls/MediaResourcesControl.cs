/*
 * Edits the resource files of the media object set as DataContext. A nested template selector
 * picks a sound or image template by file extension. The constructor installs the selector and
 * subscribes to the list container's new, edit and delete routed events. New and edit both go
 * through SelectFile, which shows a file dialog, has the main window make the path relative
 * (asking whether to copy the file) and writes the result into the resource. A new resource joins
 * the media's list only when that succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for MediaResourcesControl.xaml
	/// </summary>
    public partial class MediaResourcesControl : UserControl
	{
        #region Media

        /// <summary>
        /// A null DataContext yields null, and OnNewItem checks for that. Any other non-media
        /// DataContext makes the cast throw.
        /// </summary>
        private Wherigo.WigoMedia Media
        {
            get { return (Wherigo.WigoMedia)DataContext; }
        }

        #endregion

        #region TemplateSelector

        private class TemplateSelector : DataTemplateSelector
        {
            private MediaResourcesControl m_owner;

            public TemplateSelector(MediaResourcesControl owner)
            {
                m_owner = owner;
            }

            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                Wherigo.WigoResource resource = (Wherigo.WigoResource)item;
                // The extension is compared in lower case, so "Beep.WAV" gives ".wav" and
                // SoundTemplate. Any other extension, or none at all, falls through to
                // ImageTemplate.
                switch (System.IO.Path.GetExtension(resource.Filename).ToLower())
                {
                    case ".fdl":
                    case ".wav":
                        return (DataTemplate)m_owner.FindResource("SoundTemplate");
                }

                return (DataTemplate)m_owner.FindResource("ImageTemplate");
            }
        }

        #endregion

        public MediaResourcesControl()
		{
			this.InitializeComponent();
            listBox.ItemTemplateSelector = new TemplateSelector(this);
            // Registered on this control, so the container's routed events raised inside it reach
            // these handlers.
            AddHandler(ListContainer.EditItemEvent, new ListContainerItemEventHandler(OnEditItem));
            AddHandler(ListContainer.NewItemEvent, new ListContainerItemEventHandler(OnNewItem));
            AddHandler(ListContainer.DeleteItemEvent, new ListContainerItemEventHandler(OnDeleteItem));
        }

        #region File operations

        private bool SelectFile(Wherigo.WigoResource resource)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = Localization.Controls.MediaResourcesControl_Filter;
            dlg.Title = Localization.Controls.MediaResourcesControl_Title;

            // The dialog is prefilled with the current file and opened in its folder only when the
            // resource already has a file.
            if (resource.Filename != null)
            {
                dlg.FileName = resource.Filename;
                dlg.InitialDirectory = System.IO.Path.GetDirectoryName(resource.Filename);
            }

            // The Windows Forms dialog needs an IWin32Window owner, so the WPF main window is
            // wrapped.
            if (dlg.ShowDialog(Wpf.Extensions.GetIWin32Window(App.MainWindow)) == System.Windows.Forms.DialogResult.OK)
            {
                // The callback maps the copy question to Yes → true, No → false, and Cancel or
                // closing → null.
                string filename = App.MainWindow.MakeRelative(dlg.FileName,
                    delegate()
                    {
                        switch (MessageBox.Show(App.MainWindow,
                            Localization.Controls.MediaResourcesControl_Copy,
                            Localization.Controls.MediaResourcesControl_CopyTitle,
                            MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                        {
                            case MessageBoxResult.Yes: return true;
                            case MessageBoxResult.No: return false;
                            default: return null;
                        }
                    }, false);

                // A null path is treated as a cancel and leaves the resource's filename unchanged.
                if (filename == null)
                    return false;

                resource.Filename = filename;
                return true;
            }

            return false;
        }

        #endregion

        #region Event handlers

        private void OnNewItem(object sender, ListContainerItemEventArgs e)
        {
            if (Media == null)
                return;

            Wherigo.WigoResource newResource = new Wherigo.WigoResource();

            // The resource is added only after a file was accepted, so a cancel leaves the media
            // untouched. The event is marked handled either way.
            if (SelectFile(newResource))
                Media.Resources.Add(newResource);

            e.Handled = true;
        }

        private void OnEditItem(object sender, ListContainerItemEventArgs e)
        {
            Wherigo.WigoResource resource = (Wherigo.WigoResource)e.Item;
            // Edit marks the event handled only when a file was accepted. On cancel the event
            // keeps routing.
            if (SelectFile(resource))
                e.Handled = true;
        }

        private void OnDeleteItem(object sender, ListContainerItemEventArgs e)
        {
            Wherigo.WigoResource resource = (Wherigo.WigoResource)e.Item;
            resource.Remove();
            e.Handled = true;
        }

        #endregion
    }
}
