/*
 * Lists the message box results: the first button, the second button, or Cancel.
 */
namespace LorroRex.Urwigo.Wherigo.Actions
{
  public enum WigoMessageBoxButton
  {
    Button1,
    Button2,
    Cancel
  }
}
