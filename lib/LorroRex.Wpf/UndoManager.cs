using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace LorroRex.Wpf
{
	/// <summary>
	/// The application-wide undo/redo stack. Changes are recorded into groups that form one undo step each;
	/// changes recorded outside any group form a step of their own.
	/// </summary>
	public static class UndoManager
	{
		private static readonly Stack<UndoStep> m_undo = new Stack<UndoStep>();
		private static readonly Stack<UndoStep> m_redo = new Stack<UndoStep>();
		private static UndoStep m_group;
		private static int m_groupDepth;
		private static int m_suppressed;
		private static bool m_replaying;
		private static bool m_lastGroupEmpty;
		private static int m_recordedCount;
		private static DependencyObject m_clearingObject;
		private static DependencyProperty m_clearingProperty;

		/// <summary>
		/// Gets whether there is a step to undo (the document has unsaved changes).
		/// </summary>
		public static bool CanUndo
		{
			get { return m_undo.Count > 0; }
		}

		/// <summary>
		/// Gets whether there is an undone step to redo.
		/// </summary>
		public static bool CanRedo
		{
			get { return m_redo.Count > 0; }
		}

		/// <summary>
		/// Gets whether changes are recorded now (no dummy group open, no undo or redo running).
		/// </summary>
		internal static bool IsRecording
		{
			get { return m_suppressed == 0 && !m_replaying; }
		}

		/// <summary>
		/// Gets how many actions have been recorded so far: compared before and after a change, it tells whether the
		/// change recorded itself.
		/// </summary>
		internal static int RecordedCount
		{
			get { return m_recordedCount; }
		}

		/// <summary>
		/// Opens an unnamed group; everything recorded until the returned scope is disposed forms one undo step.
		/// </summary>
		public static IDisposable BeginGroup()
		{
			return BeginGroup(null);
		}

		/// <summary>
		/// Opens a named group; everything recorded until the returned scope is disposed forms one undo step.
		/// Groups nest: only the outermost one forms the step.
		/// </summary>
		/// <param name="name">Name of the step.</param>
		public static IDisposable BeginGroup(string name)
		{
			if (m_groupDepth++ == 0)
				m_group = new UndoStep(name);
			return new Scope(EndGroup);
		}

		/// <summary>
		/// Opens a scope in which nothing is recorded.
		/// </summary>
		public static IDisposable BeginDummyGroup()
		{
			m_suppressed++;
			return new Scope(delegate { m_suppressed--; });
		}

		/// <summary>
		/// Records an action. If it was not executed yet, it is executed now (also where nothing is recorded,
		/// but not while undo or redo runs: the recorded steps restore the state then).
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="alreadyExecuted">Whether the caller has already applied the change.</param>
		public static void Add(IUndoManagerAction action, bool alreadyExecuted)
		{
			if (action == null)
				throw new ArgumentNullException("action");
			if (m_replaying)
				return;
			if (!alreadyExecuted)
			{
				m_suppressed++;
				try
				{
					action.Execute();
				}
				finally
				{
					m_suppressed--;
				}
			}
			Record(action);
		}

		/// <summary>
		/// Clears the local value of a dependency property in an undoable way.
		/// </summary>
		/// <param name="d">The object.</param>
		/// <param name="dp">The property.</param>
		public static void ClearValueUndoable(DependencyObject d, DependencyProperty dp)
		{
			object old = d.ReadLocalValue(dp);
			if (old == DependencyProperty.UnsetValue)
				return;
			Record(new ClearValueAction(d, dp, old));
			m_clearingObject = d;
			m_clearingProperty = dp;
			try
			{
				d.ClearValue(dp);
			}
			finally
			{
				m_clearingObject = null;
				m_clearingProperty = null;
			}
		}

		/// <summary>
		/// Records a change of a dependency property; usable as <see cref="PropertyChangedCallback"/>.
		/// Read-only properties, values set by bindings and values equal to the old one are not recorded.
		/// </summary>
		/// <param name="d">The changed object.</param>
		/// <param name="e">The change.</param>
		public static void DependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!IsRecording || e.Property.ReadOnly || Equals(e.OldValue, e.NewValue) || (d == m_clearingObject && e.Property == m_clearingProperty))
				return;
			// A value driven by a binding is recorded at the binding's source.
			if (DependencyPropertyHelper.GetValueSource(d, e.Property).IsExpression)
				return;
			Record(new ValueChangeAction(d, e.Property, e.OldValue, e.NewValue));
		}

		/// <summary>
		/// Reverts the last step.
		/// </summary>
		public static void Undo()
		{
			if (m_lastGroupEmpty)
			{
				// The last group recorded nothing: undoing it is a no-op, the previous step stays.
				m_lastGroupEmpty = false;
				return;
			}
			if (m_undo.Count == 0)
				return;
			UndoStep step = m_undo.Pop();
			Replay(step.Unexecute);
			m_redo.Push(step);
		}

		/// <summary>
		/// Applies the last undone step again.
		/// </summary>
		public static void Redo()
		{
			m_lastGroupEmpty = false;
			if (m_redo.Count == 0)
				return;
			UndoStep step = m_redo.Pop();
			Replay(step.Execute);
			m_undo.Push(step);
		}

		/// <summary>
		/// Forgets all steps (after a document was created, opened or saved).
		/// </summary>
		public static void Reset()
		{
			m_undo.Clear();
			m_redo.Clear();
			m_lastGroupEmpty = false;
		}

		private static void Replay(Action action)
		{
			bool replaying = m_replaying;
			m_replaying = true;
			try
			{
				action();
			}
			finally
			{
				m_replaying = replaying;
			}
		}

		private static void Record(IUndoManagerAction action)
		{
			if (!IsRecording)
				return;
			m_recordedCount++;
			if (m_group != null)
				m_group.Actions.Add(action);
			else
			{
				UndoStep step = new UndoStep(action.Name);
				step.Actions.Add(action);
				Push(step);
			}
		}

		private static void Push(UndoStep step)
		{
			m_undo.Push(step);
			m_redo.Clear();
			m_lastGroupEmpty = false;
		}

		private static void EndGroup()
		{
			if (--m_groupDepth > 0)
				return;
			UndoStep group = m_group;
			m_group = null;
			if (group.Actions.Count > 0)
				Push(group);
			else if (IsRecording)
			{
				// An Undo() right after the group (a cancelled dialog) reverts the empty group, not the step before it;
				// once the current dispatcher operation is over, a later Undo() reverts the previous step again.
				m_lastGroupEmpty = true;
				Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate { m_lastGroupEmpty = false; }));
			}
		}

		/// <summary>Disposable that runs its end action once.</summary>
		private sealed class Scope : IDisposable
		{
			private Action m_end;

			public Scope(Action end)
			{
				m_end = end;
			}

			public void Dispose()
			{
				Action end = m_end;
				m_end = null;
				if (end != null)
					end();
			}
		}

		/// <summary>One undo step: the actions of a group.</summary>
		private sealed class UndoStep
		{
			public readonly string Name;
			public readonly List<IUndoManagerAction> Actions = new List<IUndoManagerAction>();

			public UndoStep(string name)
			{
				Name = name;
			}

			public void Execute()
			{
				foreach (IUndoManagerAction action in Actions)
					action.Execute();
			}

			public void Unexecute()
			{
				for (int i = Actions.Count - 1; i >= 0; i--)
					Actions[i].Unexecute();
			}
		}

		/// <summary>A recorded change of a dependency property value.</summary>
		private sealed class ValueChangeAction : IUndoManagerAction
		{
			private readonly DependencyObject m_object;
			private readonly DependencyProperty m_property;
			private readonly object m_oldValue;
			private readonly object m_newValue;

			public ValueChangeAction(DependencyObject d, DependencyProperty dp, object oldValue, object newValue)
			{
				m_object = d;
				m_property = dp;
				m_oldValue = oldValue;
				m_newValue = newValue;
			}

			public string Name
			{
				get { return m_property.Name; }
			}

			public void Execute()
			{
				m_object.SetValue(m_property, m_newValue);
			}

			public void Unexecute()
			{
				m_object.SetValue(m_property, m_oldValue);
			}
		}

		/// <summary>A recorded clearing of a local dependency property value.</summary>
		private sealed class ClearValueAction : IUndoManagerAction
		{
			private readonly DependencyObject m_object;
			private readonly DependencyProperty m_property;
			private readonly object m_oldLocalValue;

			public ClearValueAction(DependencyObject d, DependencyProperty dp, object oldLocalValue)
			{
				m_object = d;
				m_property = dp;
				m_oldLocalValue = oldLocalValue;
			}

			public string Name
			{
				get { return m_property.Name; }
			}

			public void Execute()
			{
				m_object.ClearValue(m_property);
			}

			public void Unexecute()
			{
				m_object.SetValue(m_property, m_oldLocalValue);
			}
		}
	}
}
