/*
 * Holds the resources of one WigoMedia and keeps each resource's parent pointing at that media.
 * Attaching a resource sets its parent to the owner given at construction, and detaching clears it
 * to null.
 */
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Collections;
using LorroRex.Serialization;
using LorroRex.LuaParser.Dom;
using LorroRex.Wpf.ObjectModel;

namespace LorroRex.Urwigo.Wherigo
{
public class WigoResourceCollection : WigoObjectCollection<WigoResource>
{
	private WigoMedia m_owner;
	
	public
	WigoResourceCollection(WigoMedia owner)
		
	{
		m_owner = owner;
	}

	protected override
	void OnAttached(WigoResource item)
	{
		base.OnAttached(item);
		item.SetParent(m_owner);
	}
	
	protected override
	void OnDetached(WigoResource item)
	{
		base.OnDetached(item);
		item.SetParent(null);
	}


}

}
