/*
 * Holds Wherigo objects and drops an item once that item raises the event tracked by
 * WigoObjectRemoved2EventManager. Items are subscribed on attach and unsubscribed on detach
 * through WPF's weak event pattern, so the subscription does not keep the collection alive.
 * Validate and LuaExport pass each call on to every item in order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LorroRex.Wpf.ObjectModel;

namespace LorroRex.Urwigo.Wherigo
{

public class WigoObjectCollection<T> : UndoableObservableCollection<T>, IWeakEventListener where T : IWigoObjectBase
{
	protected override
	void OnAttached(T item)
	{
		WigoObjectRemoved2EventManager.AddListener(item, this);
	}

	protected override
	void OnDetached(T item)
	{
		WigoObjectRemoved2EventManager.RemoveListener(item, this);
	}

	bool IWeakEventListener.ReceiveWeakEvent(Type managerType, Object sender, EventArgs e)
	{
		return ReceiveWeakEvent(managerType, sender, e);
	}

	protected virtual
	Boolean ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
	{
		if (managerType == typeof(WigoObjectRemoved2EventManager))
		{
			// The sender is the item that raised the event. Returning true tells the manager the
			// event was handled.
			Remove((T) sender);
			return true;
		}
		else
		{
			return false;
		}
	}

	public
	void Validate(WigoValidationContext context)
	{
		foreach (var item in Items)
			item.Validate(context);
	}

	public
	void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
	{
		foreach (var item in Items)
			item.LuaExport(phase, context);
	}

	public
	void AddRange(System.Collections.IEnumerable e)
	{
		// Each element is cast to T, so a non-T element throws InvalidCastException after the
		// earlier elements have already been added.
		foreach (T t in e)
			Add(t);
	}

}

}
