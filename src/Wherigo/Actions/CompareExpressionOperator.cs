/*
 * Lists the six comparison operators available to a compare expression.
 */
namespace LorroRex.Urwigo.Wherigo.Actions
{
  public enum CompareExpressionOperator
  {
    Equal,
    NotEqual,
    Less,
    Greater,
    LessEqual,
    GreaterEqual
  }
}
