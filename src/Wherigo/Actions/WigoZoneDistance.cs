/*
 * Lists five zone distance options, from a plain Value to Inside.
 */
namespace LorroRex.Urwigo.Wherigo.Actions
{
  public enum WigoZoneDistance
  {
    Value,
    NotInRange,
    Distant,
    Proximity,
    Inside
  }
}
