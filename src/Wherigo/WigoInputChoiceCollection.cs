/*
 * Undoable list of input choices as strings; AddRange adds items one at a time and throws
 * InvalidCastException on any non-null item that is not a string.
 */
using System;
using System.Collections.Generic;
using LorroRex.Serialization;
using LorroRex.Wpf.ObjectModel;

using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Wherigo
{
	public class WigoInputChoiceCollection : UndoableObservableCollection<String>
	{
		public void AddRange(System.Collections.IEnumerable e)
		{
			foreach (String item in e)
				Add(item);
		}
	}
}
