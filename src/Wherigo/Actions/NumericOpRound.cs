
namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Rounding choices for a numeric result. None leaves the value unchanged.
  /// </summary>
  public enum NumericOpRound
  {
    /// <summary>
    /// No rounding.
    /// </summary>
    None,

    /// <summary>
    /// Round up.
    /// </summary>
    Up,

    /// <summary>
    /// Round down.
    /// </summary>
    Down,

    /// <summary>
    /// Round to the nearest integer.
    /// </summary>
    Round
  }
}
