/*
 * Undoable observable list of zone coordinates; AddRange adds items one by one, casting each to
 * WigoCoordinate.
 */
using System.Collections;
using LorroRex.Wpf.ObjectModel;

namespace LorroRex.Urwigo.Wherigo
{
  public class WigoZonePointsCollection : UndoableObservableCollection<WigoCoordinate>
  {
    public void AddRange(IEnumerable e)
    {
      foreach (WigoCoordinate item in e)
        Add(item);
    }
  }
}
