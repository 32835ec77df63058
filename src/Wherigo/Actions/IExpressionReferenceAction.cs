/*
 * Marks an expression action that can be referenced and reports whether it is read-only.
 */
namespace LorroRex.Urwigo.Wherigo.Actions
{
  public interface IExpressionReferenceAction : IExpressionAction
  {
    bool IsReadonly { get; }
  }
}
