namespace LorroRex.Wpf
{
	/// <summary>
	/// An undoable change recorded by the <see cref="UndoManager"/>.
	/// </summary>
	public interface IUndoManagerAction
	{
		/// <summary>
		/// Gets the display name of the change, or null.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Applies the change (first time or redo).
		/// </summary>
		void Execute();

		/// <summary>
		/// Reverts the change (undo).
		/// </summary>
		void Unexecute();
	}
}
