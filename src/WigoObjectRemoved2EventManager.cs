/*
 * A WeakEventManager for the Removed2 event of IWigoObjectBase, so listeners subscribe without the
 * source holding strong references to them. CurrentManager creates and registers the manager for
 * this type on first use. StartListening and StopListening hook Removed2 on a source when the base
 * class asks. OnRemoved2 forwards each raise to the registered listeners through DeliverEvent.
 */
using System;
using System.Windows;

namespace LorroRex.Urwigo
{

public class WigoObjectRemoved2EventManager : WeakEventManager
{

	private static WigoObjectRemoved2EventManager CurrentManager
	{
		get
		{
			var type = typeof(WigoObjectRemoved2EventManager);
			var manager = (WigoObjectRemoved2EventManager) GetCurrentManager(type);
			if (manager == null)
			{
				manager = new WigoObjectRemoved2EventManager();
				SetCurrentManager(type, manager);
			}
			return manager;
		}
	}

	/// <summary>
	/// The constructor is private, so instances come only from CurrentManager.
	/// </summary>
	private
	WigoObjectRemoved2EventManager()
		
	{
	}

	public static
	void AddListener(LorroRex.Urwigo.Wherigo.IWigoObjectBase source, IWeakEventListener listener)
	{
		CurrentManager.ProtectedAddListener(source, listener);
	}

	public static
	void RemoveListener(LorroRex.Urwigo.Wherigo.IWigoObjectBase source, IWeakEventListener listener)
	{
		CurrentManager.ProtectedRemoveListener(source, listener);
	}
	
	private
	void OnRemoved2(object sender, EventArgs args)
	{
		DeliverEvent(sender, args);
	}
	
	protected override
	void StartListening(Object source)
	{
		// The cast relies on sources being registered through AddListener, which accepts only
		// IWigoObjectBase.
		var wigoObject = (LorroRex.Urwigo.Wherigo.IWigoObjectBase) source;
		wigoObject.Removed2 += OnRemoved2;
	}

	protected override
	void StopListening(Object source)
	{
		var wigoObject = (LorroRex.Urwigo.Wherigo.IWigoObjectBase) source;
		wigoObject.Removed2 -= OnRemoved2;
	}

}

}
