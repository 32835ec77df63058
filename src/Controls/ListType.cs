namespace LorroRex.Urwigo.Controls
{
  /// <summary>
  /// Defines which list control to generate.
  /// </summary>
  public enum ListType
  {
    /// <summary>
    /// Media.
    /// </summary>
    Media,
    /// <summary>
    /// Zones.
    /// </summary>
    Zones,
    /// <summary>
    /// Items.
    /// </summary>
    Items,
    /// <summary>
    /// Characters.
    /// </summary>
    Characters,
    /// <summary>
    /// Variables.
    /// </summary>
    Variables,
    /// <summary>
    /// Tasks.
    /// </summary>
    Tasks,
    /// <summary>
    /// Inputs.
    /// </summary>
    Inputs,
    /// <summary>
    /// Timers.
    /// </summary>
    Timers,
    /// <summary>
    /// Functions.
    /// </summary>
    Functions
  }
}
