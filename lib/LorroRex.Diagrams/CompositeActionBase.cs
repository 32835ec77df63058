namespace LorroRex.Diagrams
{
	/// <summary>
	/// Base of the actions that take other actions (into fixed slots or, for <see cref="CompositeAction"/>, into a list).
	/// The designer drops actions on them through <see cref="CanAddAction"/> and <see cref="AddAction"/>.
	/// </summary>
	public abstract class CompositeActionBase : ActionBase
	{
		/// <summary>
		/// Returns whether <paramref name="action"/> may be added to this action. True by default.
		/// </summary>
		public virtual bool CanAddAction(ActionBase action)
		{
			return true;
		}

		/// <summary>
		/// Adds <paramref name="action"/> to this action (into a slot or at the end of the list).
		/// </summary>
		public abstract void AddAction(ActionBase action);
	}
}
