/*
 * Gives a distinct name to an observable list of strings and adds no members of its own.
 */
using System.Collections.ObjectModel;

namespace LorroRex.Urwigo
{
    public class MRUCollection : ObservableCollection<string>
    {
    }

}
