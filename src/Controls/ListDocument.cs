/*
 * A dockable document tab shows one cartridge collection, chosen by ListType. Setting ListType
 * swaps in a named ListBox resource, binds its items to the matching cartridge property and sets
 * the tab title through a converter. The handlers answer the list control's new, edit and delete
 * requests: they add a fresh object of the matching kind to the main window's cartridge, open the
 * item in the main window, or remove it. OnNewItem depends on m_listType, so ListType has to be
 * set before any item is created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LorroRex.Urwigo.Controls;
using AvalonDock;
using System.Windows;
using System.Windows.Controls;

namespace LorroRex.Urwigo.Controls
{
	/// <summary>
	/// Interaction logic for ListDocument.xaml
	/// </summary>
    public partial class ListDocument : DocumentContent
	{
        #region ListType

        /// <summary>
        /// Read later by OnNewItem to pick which kind of object to create, so it must agree with
        /// the list currently shown.
        /// </summary>
        private ListType m_listType;

        public ListType ListType
        {
            get { return m_listType; }
            set
            {
                // The field is stored before the switch. For an unknown value it has already
                // changed when the exception is thrown, while the list, binding and title keep
                // their old values.
                m_listType = value;
                switch (value)
                {
                    // Each case looks up a ListBox resource by key. FindResource throws if the key
                    // is missing, and the cast fails if the resource is not a ListBox.
                    case ListType.Zones: listControl.List = (ListBox)FindResource("ZoneList"); break;
                    case ListType.Items: listControl.List = (ListBox)FindResource("ItemList"); break;
                    case ListType.Characters: listControl.List = (ListBox)FindResource("CharacterList"); break;
                    case ListType.Tasks: listControl.List = (ListBox)FindResource("TaskList"); break;
                    case ListType.Timers: listControl.List = (ListBox)FindResource("TimerList"); break;
                    case ListType.Functions: listControl.List = (ListBox)FindResource("FunctionList"); break;
                    case ListType.Inputs: listControl.List = (ListBox)FindResource("InputList"); break;
                    case ListType.Media: listControl.List = (ListBox)FindResource("MediaList"); break;
                    case ListType.Variables: listControl.List = (ListBox)FindResource("VariableList"); break;
                    default: throw new ArgumentException("value");
                }
                ListBox lst = listControl.List;
                // The path comes from GetBindingPath, so ListType.Zones binds ItemsSource to
                // "Cartridge.Zones", resolved against the list box's DataContext.
                lst.SetBinding(ItemsControl.ItemsSourceProperty, GetBindingPath(value));
                Title = (string)Converters.ListTypeConverter.Instance.Convert(
                    value,
                    typeof(string),
                    null,
                    System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        private static string GetBindingPath(ListType type)
        {
            // Concatenating the enum uses its member name, so every ListType name must match a
            // cartridge property. For example, Functions gives "Cartridge.Functions".
            return "Cartridge." + type;
        }

        #endregion

        public ListDocument()
		{
			this.InitializeComponent();
        }

        private void OnNewItem(object sender, ListContainerItemEventArgs e)
        {
            // Uses the cartridge the main window holds at the moment of the request.
            Wherigo.WigoCartridge cart = App.MainWindow.Cartridge;
            Wherigo.WigoObjectBase item;
            // Each case adds the new object to the collection named like the list type, which is
            // the same collection the binding shows. An unhandled type returns without setting
            // Item or Handled, so the event stays open to other handlers.
            switch (m_listType)
            {
                case ListType.Media:
                    item = new Wherigo.WigoMedia();
                    cart.Media.Add((Wherigo.WigoMedia)item);
                    break;
                case ListType.Zones:
                    item = new Wherigo.WigoZone();
                    cart.Zones.Add((Wherigo.WigoZone)item);
                    break;
                case ListType.Items:
                    item = new Wherigo.WigoItem();
                    cart.Items.Add((Wherigo.WigoItem)item);
                    break;
                case ListType.Characters:
                    item = new Wherigo.WigoCharacter();
                    cart.Characters.Add((Wherigo.WigoCharacter)item);
                    break;
                case ListType.Variables:
                    item = new Wherigo.WigoVariable();
                    cart.Variables.Add((Wherigo.WigoVariable)item);
                    break;
                case ListType.Tasks:
                    item = new Wherigo.WigoTask();
                    cart.Tasks.Add((Wherigo.WigoTask)item);
                    break;
                case ListType.Inputs:
                    item = new Wherigo.WigoInput();
                    cart.Inputs.Add((Wherigo.WigoInput)item);
                    break;
                case ListType.Timers:
                    item = new Wherigo.WigoTimer();
                    cart.Timers.Add((Wherigo.WigoTimer)item);
                    break;
                case ListType.Functions:
                    item = new Wherigo.WigoFunction();
                    cart.Functions.Add((Wherigo.WigoFunction)item);
                    break;
                default:
                    return;
            }
            // Hands the created object back through the event args and marks the event handled.
            e.Item = item;
            e.Handled = true;
        }

        private void OnEditItem(object sender, ListContainerItemEventArgs e)
        {
            // Whatever object the event carries is passed to the main window unchecked.
            App.MainWindow.OpenObject(e.Item);
            e.Handled = true;
        }

        private void OnDeleteItem(object sender, ListContainerItemEventArgs e)
        {
            // An item that is not a WigoObjectBase is skipped, but the event is still marked
            // handled.
            Wherigo.WigoObjectBase item = e.Item as Wherigo.WigoObjectBase;
            if (item != null)
                item.Remove();

            e.Handled = true;
        }
	}
}
