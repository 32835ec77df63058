/*
 * Describes a Wherigo object that carries its own collection of commands.
 */
namespace LorroRex.Urwigo.Wherigo
{
  public interface IWigoCommandable : IWigoObjectBase
  {
    WigoCommandCollection Commands { get; }
  }
}
