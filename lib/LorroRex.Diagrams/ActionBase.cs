using System;
using System.Windows;
using LorroRex.Wpf;

namespace LorroRex.Diagrams
{
	/// <summary>
	/// Base of every action (statement or expression) of an action diagram. An action has a name, a parent, can be
	/// enabled or disabled, removed, validated and cloned.
	/// </summary>
	public abstract class ActionBase : DependencyObject, IWeakEventListener, ICloneable
	{
		/// <summary>
		/// Key of the read-only <see cref="Name"/> property. Derived classes override its metadata to give their default name.
		/// </summary>
		protected static readonly DependencyPropertyKey NamePropertyKey =
			DependencyProperty.RegisterReadOnly("Name", typeof(string), typeof(ActionBase), new PropertyMetadata(null));

		/// <summary>Identifies the <see cref="Name"/> property.</summary>
		public static readonly DependencyProperty NameProperty = NamePropertyKey.DependencyProperty;

		/// <summary>
		/// Key of the read-only <see cref="Parent"/> property. Derived classes may override its metadata to follow parent changes.
		/// </summary>
		protected static readonly DependencyPropertyKey ParentPropertyKey =
			DependencyProperty.RegisterReadOnly("Parent", typeof(ActionBase), typeof(ActionBase), new PropertyMetadata(null));

		/// <summary>Identifies the <see cref="Parent"/> property.</summary>
		public static readonly DependencyProperty ParentProperty = ParentPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="Enabled"/> property. Changes are recorded in the <see cref="UndoManager"/>.</summary>
		public static readonly DependencyProperty EnabledProperty =
			DependencyProperty.Register("Enabled", typeof(bool), typeof(ActionBase), new PropertyMetadata(true, OnEnabledChanged));

		/// <summary>
		/// Raised by <see cref="Remove"/>: the owner of a slot holding this action clears the slot.
		/// </summary>
		public event EventHandler Removed;

		/// <summary>
		/// Raised when the name, the enabled state or an action-valued property (a child slot) changes; used by the designer.
		/// </summary>
		internal event DependencyPropertyChangedEventHandler DesignerPropertyChanged;

		/// <summary>
		/// Gets the display name of the action.
		/// </summary>
		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			protected set { SetValue(NamePropertyKey, value); }
		}

		/// <summary>
		/// Gets the action that holds this action (in a slot or in its list of actions), or null.
		/// </summary>
		public ActionBase Parent
		{
			get { return (ActionBase)GetValue(ParentProperty); }
		}

		/// <summary>
		/// Gets or sets whether the action takes part in the diagram; disabled actions are skipped.
		/// </summary>
		public bool Enabled
		{
			get { return (bool)GetValue(EnabledProperty); }
			set { SetValue(EnabledProperty, value); }
		}

		/// <summary>
		/// Gets whether the user may delete or move this action. True by default.
		/// </summary>
		public virtual bool CanRemove
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether the user may disable this action. True by default.
		/// </summary>
		public virtual bool CanDisable
		{
			get { return true; }
		}

		/// <summary>
		/// Sets the parent of this action (called by the action that takes it into a slot or list, with null when it leaves).
		/// </summary>
		public void SetParent(ActionBase parent)
		{
			SetValue(ParentPropertyKey, parent);
		}

		/// <summary>
		/// Returns the nearest ancestor of type <typeparamref name="T"/>, or null.
		/// </summary>
		public T GetParent<T>() where T : ActionBase
		{
			for (ActionBase p = Parent; p != null; p = p.Parent)
			{
				T result = p as T;
				if (result != null)
					return result;
			}
			return null;
		}

		/// <summary>
		/// Removes the action from the diagram: raises <see cref="Removed"/> (slot owners clear their slot) and takes it out
		/// of its parent's list of actions. Run it inside an undo group.
		/// </summary>
		public void Remove()
		{
			EventHandler handler = Removed;
			if (handler != null)
				handler(this, EventArgs.Empty);

			CompositeAction parent = Parent as CompositeAction;
			if (parent != null)
				parent.Actions.Remove(this);
		}

		/// <summary>
		/// Validates this action and reports its errors to <paramref name="context"/>. Disabled actions are not validated.
		/// </summary>
		public void Validate(ActionValidationContext context)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if (!Enabled)
				return;
			if (context.RootAction == null)
				context.RootAction = this;

			ActionValidationErrorCollection errors = new ActionValidationErrorCollection(this);
			ValidateOverride(context, errors);
			context.OnActionValidated(this, errors);
		}

		/// <summary>
		/// Adds the errors of this action to <paramref name="validationErrors"/>; overrides call the base first and validate
		/// their slot children with <see cref="Validate"/>.
		/// </summary>
		protected virtual void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
		{
		}

		/// <summary>
		/// Receives the weak events this action listens to; returns true when handled. The base handles none.
		/// </summary>
		protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			return false;
		}

		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			return ReceiveWeakEvent(managerType, sender, e);
		}

		/// <summary>
		/// Returns a deep copy of this action (without parent).
		/// </summary>
		public abstract object Clone();

		/// <summary>
		/// Returns the name of the action.
		/// </summary>
		public override string ToString()
		{
			return Name ?? GetType().Name;
		}

		/// <summary>
		/// Forwards changes of the name, of the enabled state and of child slots to the designer.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			DependencyPropertyChangedEventHandler handler = DesignerPropertyChanged;
			if (handler != null && e.Property != ParentProperty
				&& (e.Property == NameProperty || e.Property == EnabledProperty || e.OldValue is ActionBase || e.NewValue is ActionBase))
			{
				handler(this, e);
			}
		}

		private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UndoManager.DependencyPropertyChanged(d, e);
		}
	}
}
