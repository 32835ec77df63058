
namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Marks an object's properties, so that the delegated object's
  /// properties are shown in the designer.
  /// </summary>
  public interface IDelegatedProperties
  {
    /// <summary>
    /// Gets the object, whose properties need to be shown.
    /// </summary>
    object PropertiesTarget { get; }
  }
}
