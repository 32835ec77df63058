/*
 * Lists the five screens an action can show, from Main to Task.
 */
namespace LorroRex.Urwigo.Wherigo.Actions
{
  public enum WigoScreen
  {
    Main,
    Location,
    Inventory,
    Item,
    Task
  }
}
