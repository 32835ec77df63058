using LorroRex.LuaParser.Dom;

namespace LorroRex.Urwigo.Wherigo.Actions
{
  /// <summary>
  /// Arithmetic operators for numeric actions. Each member's summary names the Lua operator it
  /// stands for.
  /// </summary>
  public enum NumericOpType
  {
    /// <summary>
    /// The addition (+) operator.
    /// </summary>
    Add,

    /// <summary>
    /// The subtraction (-) operator.
    /// </summary>
    Subtract,

    /// <summary>
    /// The multiplication (*) operator.
    /// </summary>
    Multiply,

    /// <summary>
    /// The division (/) operator.
    /// </summary>
    Divide,

    /// <summary>
    /// The modulo (%) operator.
    /// </summary>
    Modulo,

    /// <summary>
    /// The exponentiation (power of ^) operator.
    /// </summary>
    Exponentiate
  }
}
