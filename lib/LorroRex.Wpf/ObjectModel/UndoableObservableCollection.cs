using System;
using System.Collections.ObjectModel;

namespace LorroRex.Wpf.ObjectModel
{
	/// <summary>
	/// An observable collection whose changes (insert, remove, replace, move, clear) are recorded in the
	/// <see cref="UndoManager"/>. Derived classes learn of every item that enters or leaves the collection,
	/// also through undo and redo.
	/// </summary>
	/// <typeparam name="T">Item type.</typeparam>
	public class UndoableObservableCollection<T> : ObservableCollection<T>
	{
		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		public UndoableObservableCollection()
		{
		}

		/// <summary>
		/// Called after an item entered the collection.
		/// </summary>
		/// <param name="item">The item.</param>
		protected virtual void OnAttached(T item)
		{
		}

		/// <summary>
		/// Called after an item left the collection.
		/// </summary>
		/// <param name="item">The item.</param>
		protected virtual void OnDetached(T item)
		{
		}

		/// <inheritdoc/>
		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			Attach(item);
			UndoManager.Add(new ChangeAction(delegate { RemoveAt(index); }, delegate { Insert(index, item); }), true);
		}

		/// <inheritdoc/>
		protected override void RemoveItem(int index)
		{
			T item = this[index];
			base.RemoveItem(index);
			Detach(item);
			UndoManager.Add(new ChangeAction(delegate { Insert(index, item); }, delegate { RemoveAt(index); }), true);
		}

		/// <inheritdoc/>
		protected override void SetItem(int index, T item)
		{
			T old = this[index];
			base.SetItem(index, item);
			Detach(old);
			Attach(item);
			UndoManager.Add(new ChangeAction(delegate { this[index] = old; }, delegate { this[index] = item; }), true);
		}

		/// <inheritdoc/>
		protected override void MoveItem(int oldIndex, int newIndex)
		{
			base.MoveItem(oldIndex, newIndex);
			UndoManager.Add(new ChangeAction(delegate { Move(newIndex, oldIndex); }, delegate { Move(oldIndex, newIndex); }), true);
		}

		/// <inheritdoc/>
		protected override void ClearItems()
		{
			T[] items = new T[Count];
			CopyTo(items, 0);
			base.ClearItems();
			foreach (T item in items)
				Detach(item);
			UndoManager.Add(new ChangeAction(delegate
			{
				foreach (T item in items)
					Add(item);
			}, Clear), true);
		}

		private void Attach(T item)
		{
			// Side effects of attaching are not recorded: undo and redo attach and detach again.
			using (UndoManager.BeginDummyGroup())
				OnAttached(item);
		}

		private void Detach(T item)
		{
			using (UndoManager.BeginDummyGroup())
				OnDetached(item);
		}

		/// <summary>A recorded change of the collection, reverted and applied by the given delegates.</summary>
		private sealed class ChangeAction : IUndoManagerAction
		{
			private readonly Action m_undo;
			private readonly Action m_redo;

			public ChangeAction(Action undo, Action redo)
			{
				m_undo = undo;
				m_redo = redo;
			}

			public string Name
			{
				get { return null; }
			}

			public void Execute()
			{
				m_redo();
			}

			public void Unexecute()
			{
				m_undo();
			}
		}
	}
}
