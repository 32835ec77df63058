using System;

namespace LorroRex.Urwigo.Wherigo
{
  public enum WigoCommandTargets
  {
    None,
    AllObjects,
    List
  }

  public enum WigoDistanceUnit
  {
    Feet,
    Miles,
    Meters,
    Kilometers,
    NauticalMiles
  }

  public enum WigoInputType
  {
    Text,
    Number,
    MultipleChoice,
    TrueFalse
  }

  public enum WigoMediaType
  {
    Text,
    Audio,
    Image
  }

  /// <summary>
  /// Bit flags: None must stay zero and new members need unused powers of two.
  /// </summary>
  [Flags]
  public enum WigoPropertyFlags
  {
    None=0,
    Inherited = 1
  }

  /// <summary>
  /// Combined bitwise like WigoPropertyFlags; None must remain zero.
  /// </summary>
  [Flags]
  public enum WigoResourceDirectives
  {
    None = 0,
    NoResize = 1
  }

  /// <summary>
  /// None means correctness is unset, which differs from NotCorrect.
  /// </summary>
  public enum WigoTaskCorrectness
  {
    None,
    Correct,
    NotCorrect
  }

  public enum WigoActivityType
  {
    TourGuide,
    Puzzle,
    Fiction,
    Geocache
  }

  public enum WigoCharacterGender
  {
    Male,
    Female,
    It
  }

  public enum WigoTimerType
  {
    Countdown,
    Interval
  }

  public enum WigoVariableType
  {
    Untyped,
    String,
    Number,
    Flag
  }

  /// <summary>
  /// Phase passed to IWigoObjectBase.LuaExport to pick which part is written.
  /// </summary>
  public enum WigoLuaExportPhase
  {
    Declaration,
    Content,
    ExtendedContent,
    Functions
  }

  /// <summary>
  /// Indicates when should an item be shown in the zone.
  /// </summary>
  public enum WigoZoneShowObjects
  {
    /// <summary>
    /// Never show the object.
    /// </summary>
    Never,
    /// <summary>
    /// Show the object when the player enters the zone.
    /// </summary>
    OnEnter,
    /// <summary>
    /// Show the object when the player is in the detection range of the item, 
    /// but before he entered the zone.
    /// </summary>
    OnProximity,
    /// <summary>
    /// Show the object when the player is in the detection range of the item,
    /// before or after he entered the zone.
    /// </summary>
    Always
  }
}
