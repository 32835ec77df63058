/*
 * Defines a message action whose default display name is the localized DialogEntry resource, set
 * for this type through dependency property metadata.
 */
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Wpf;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo.Actions {
	public class DialogEntryAction : MessageActionBase {

		static DialogEntryAction()
		{
			ActionBase.NamePropertyKey.OverrideMetadata(typeof(DialogEntryAction),new PropertyMetadata(WherigoActionsRes.DialogEntry));
		}

	}
}
