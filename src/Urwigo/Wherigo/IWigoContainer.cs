namespace LorroRex.Urwigo.Wherigo
{
  /// <summary>
  /// Describes an item or character which hold sub-Objects.
  /// </summary>
  public interface IWigoInventoryObject : IWigoContainer, IWigoObjectBase
  {
    WigoObjectLocation ObjectLocation { get; set; }
  }
}
