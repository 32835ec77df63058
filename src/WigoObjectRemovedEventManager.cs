/*
 * Lets listeners subscribe to an object's Removed event through WPF's weak event pattern, so a
 * subscription does not keep the listener alive. One manager instance per type is created on first
 * use and registered with the base class. Attaching and detaching go through StartListening and
 * StopListening, and each Removed raise is passed on by DeliverEvent. Removed2 is not watched.
 */
using System;
using System.Windows;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo
{
  public class WigoObjectRemovedEventManager : WeakEventManager
  {
    private static WigoObjectRemovedEventManager CurrentManager
    {
      get
      {
        Type managerType = typeof(WigoObjectRemovedEventManager);
        var manager = (WigoObjectRemovedEventManager)GetCurrentManager(managerType);

        if (manager == null)
        {
          manager = new WigoObjectRemovedEventManager();
          SetCurrentManager(managerType, manager);
        }
        return manager;
      }
    }

    private WigoObjectRemovedEventManager()
    {
    }

    public static void AddListener(IWigoObjectBase source, IWeakEventListener listener)
    {
      CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(IWigoObjectBase source, IWeakEventListener listener)
    {
      CurrentManager.ProtectedRemoveListener(source, listener);
    }

    void OnRemoved(object sender, EventArgs args)
    {
      DeliverEvent(sender, args);
    }

    protected override void StartListening(Object source)
    {
      // The source is cast without a check, so only IWigoObjectBase sources may be registered.
      var s = (IWigoObjectBase)source;
      s.Removed += OnRemoved;
    }

    protected override void StopListening(Object source)
    {
      var s = (IWigoObjectBase)source;
      s.Removed -= OnRemoved;
    }
  }
}
