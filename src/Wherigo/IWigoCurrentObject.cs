/*
 * Describes an object whose default value is resolved against a cartridge.
 */
namespace LorroRex.Urwigo.Wherigo
{
  public interface IWigoCurrentObject : IWigoObjectBase
  {
    WigoObjectBase GetDefaultValue(WigoCartridge cartridge);
  }
}
