namespace LorroRex.Urwigo.Wherigo
{
  /// <summary>
  /// Describes an item or character which hold sub-Objects.
  /// </summary>
  public interface IWigoInventoryObject : IWigoContainer, IWigoObjectBase
  {
    /// <summary>
    /// Set on import from the Builder container and point; the point may be absent.
    /// </summary>
    WigoObjectLocation ObjectLocation { get; set; }
  }
}

namespace LorroRex.Urwigo.Wherigo
{
  /// <summary>
  /// Marks an object that can hold items and characters (a zone, an item, a character or the player).
  /// </summary>
  public interface IWigoContainer : IWigoObjectBase
  {
  }
}
