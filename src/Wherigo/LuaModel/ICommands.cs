using LorroRex.LuaParser.Interpreter;

namespace LorroRex.Urwigo.Wherigo.LuaModel
{
  /// <summary>
  /// Describes an object, which provides Wherigo commands.
  /// </summary>
  public interface ICommands
  {
    // Commands
    ILuaContext Commands { get; set; }
  }
}
