/*
 * Builds a tree of ActionContent views that mirrors the action tree under RootAction and keeps
 * each view in step with its action: every content subscribes to its action's
 * DesignerPropertyChanged and, for a CompositeAction, to its list's CollectionChanged, and any
 * change rebuilds only that content's children. The map from action to content lets the selection,
 * which is kept as contents, be carried over by action when contents are rebuilt. Build runs on
 * RootAction change, on Loaded when nothing is built yet, and from SelectActions, while Clear
 * detaches every handler on Unloaded. Mouse handlers select and start drags, and GetDrop picks the
 * drop target and index for both drag feedback and OnDrop.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using LorroRex.Wpf;

namespace LorroRex.Diagrams
{
	/// <summary>
	/// The diagram canvas: shows the action tree of <see cref="RootAction"/> (every slot child and list child), lets the
	/// author select actions, drop actions dragged from elsewhere (<see cref="DragActionData"/>), drag actions inside the
	/// diagram, delete and enable/disable them. Every edit runs inside an <see cref="UndoManager"/> group, and the view
	/// follows changes of the model (including undo and redo).
	/// </summary>
	public class ActionDesigner : ContentControl
	{
		/// <summary>Identifies the <see cref="RootAction"/> property.</summary>
		public static readonly DependencyProperty RootActionProperty =
			DependencyProperty.Register("RootAction", typeof(ActionBase), typeof(ActionDesigner), new PropertyMetadata(null, OnRootActionChanged));

		/// <summary>Identifies the <see cref="SelectionChanged"/> routed event.</summary>
		public static readonly RoutedEvent SelectionChangedEvent =
			EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ActionDesigner));

		/// <summary>Enables the selected actions when the first is disabled, disables them otherwise.</summary>
		public static readonly RoutedUICommand ToggleEnabledCommand =
			new RoutedUICommand("Enable/Disable", "ToggleEnabled", typeof(ActionDesigner));

		/// <summary>
		/// Per-assembly cache of content types by simple name, shared by all designers and filled
		/// once per assembly under a lock in GetContentTypesByName.
		/// </summary>
		private static readonly Dictionary<Assembly, Dictionary<string, Type>> s_conventionTypes = new Dictionary<Assembly, Dictionary<string, Type>>();

		/// <summary>
		/// Border inside the scroll viewer whose child is the root content; Build sets it and Clear
		/// empties it.
		/// </summary>
		private readonly Border m_host;
		/// <summary>
		/// Maps each shown action to its current content. Rebuild uses it to tell whether a content
		/// is still current, and selection is restored through it. Building the same action twice
		/// leaves the last content in the map.
		/// </summary>
		private readonly Dictionary<ActionBase, ActionContent> m_contents = new Dictionary<ActionBase, ActionContent>();
		/// <summary>
		/// Selected contents in selection order; the first one decides which way the enable/disable
		/// toggle goes.
		/// </summary>
		private readonly List<ActionContent> m_selection = new List<ActionContent>();
		private ActionContent m_rootContent;
		/// <summary>
		/// The content highlighted as the current drop target, or null.
		/// </summary>
		private ActionContent m_dropTarget;
		/// <summary>
		/// Content under the last left-button press: the candidate drag source, cleared on button
		/// up or when the drag starts.
		/// </summary>
		private ActionContent m_dragContent;
		/// <summary>
		/// Press position relative to the designer, compared with the system drag distances before
		/// a drag starts.
		/// </summary>
		private Point m_dragStart;

		/// <summary>
		/// Creates an empty designer.
		/// </summary>
		public ActionDesigner()
		{
			m_host = new Border { Background = Brushes.White, Padding = new Thickness(4) };
			Content = new ScrollViewer
			{
				HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
				VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
				Focusable = false,
				Content = m_host,
			};
			// Focusable so that the mouse handlers can call Focus and keyboard gestures such as
			// Delete route to the command bindings below.
			Focusable = true;
			// Needed for OnDragEnter, OnDragOver and OnDrop to be called at all.
			AllowDrop = true;

			// The bindings live on the designer and act on the whole selection; context menus
			// point their Delete and toggle items here.
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, ExecuteDelete, CanExecuteDelete));
			CommandBindings.Add(new CommandBinding(ToggleEnabledCommand, ExecuteToggleEnabled, CanExecuteToggleEnabled));

			// Builds only when nothing is built yet: setting RootAction already builds, and after
			// Unloaded has cleared the view this rebuilds it.
			Loaded += (s, e) =>
			{
				if (m_rootContent == null)
					Build();
			};
			// Clear unsubscribes every handler the contents attached to the model.
			Unloaded += (s, e) => Clear();
		}

		/// <summary>
		/// Gets or sets the action whose tree is shown.
		/// </summary>
		public ActionBase RootAction
		{
			get { return (ActionBase)GetValue(RootActionProperty); }
			set { SetValue(RootActionProperty, value); }
		}

		/// <summary>
		/// Raised when the set of selected actions changes.
		/// </summary>
		public event RoutedEventHandler SelectionChanged
		{
			add { AddHandler(SelectionChangedEvent, value); }
			remove { RemoveHandler(SelectionChangedEvent, value); }
		}

		/// <summary>
		/// Gets the contents of the selected actions, in selection order.
		/// </summary>
		public IList<ActionContent> SelectedItems
		{
			// Returns a copy, so callers see a snapshot that later selection changes do not alter.
			get { return m_selection.ToArray(); }
		}

		/// <summary>
		/// Selects the contents of <paramref name="actions"/> (those shown) and brings the first into view.
		/// </summary>
		public void SelectActions(IEnumerable<ActionBase> actions)
		{
			// Builds first, so that contents exist when this is called before the designer has
			// loaded.
			if (m_rootContent == null)
				Build();

			List<ActionContent> contents = new List<ActionContent>();
			foreach (ActionBase action in actions)
			{
				ActionContent content;
				// Skips nulls, actions that are not shown and repeated actions, so each content
				// appears once.
				if (action != null && m_contents.TryGetValue(action, out content) && !contents.Contains(content))
					contents.Add(content);
			}
			SetSelection(contents);

			if (contents.Count > 0)
			{
				ActionContent first = contents[0];
				// Deferred at Loaded priority so that pending layout of freshly built contents
				// runs before the scroll.
				Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => first.BringIntoView()));
			}
		}

		/// <summary>
		/// Returns the actions dragged when the author drags <paramref name="action"/>; the base returns the action itself.
		/// </summary>
		protected virtual IEnumerable<ActionBase> CreateDragDataAction(ActionBase action)
		{
			return new ActionBase[] { action };
		}

		/// <summary>
		/// Creates the content that shows <paramref name="action"/>: an instance of the <see cref="ActionContent"/>
		/// subclass named after the action type plus "Content" (IfElseAction: IfElseActionContent) in the assembly of
		/// this designer's class; else a plain <see cref="ActionContent"/>.
		/// </summary>
		protected virtual ActionContent CreateContent(ActionBase action)
		{
			// Uses the assembly of the runtime type of the designer, so a derived designer in
			// another assembly finds the content classes of its own assembly.
			Dictionary<string, Type> byName = GetContentTypesByName(GetType().Assembly);
			// Walks base types up to, but not including, ActionBase: a derived action without its
			// own content class gets the content of its nearest base type that has one.
			for (Type type = action.GetType(); type != null && type != typeof(ActionBase); type = type.BaseType)
			{
				Type contentType;
				// Matches by simple name only, so the namespace of the content class does not
				// matter.
				if (byName.TryGetValue(type.Name + "Content", out contentType))
					return (ActionContent)Activator.CreateInstance(contentType);
			}
			return new ActionContent();
		}

		/// <summary>
		/// Returns the concrete <see cref="ActionContent"/> subclasses with a public parameterless constructor declared in
		/// <paramref name="assembly"/>, by simple name.
		/// </summary>
		private static Dictionary<string, Type> GetContentTypesByName(Assembly assembly)
		{
			// Locked because the static cache is shared by every designer instance.
			lock (s_conventionTypes)
			{
				Dictionary<string, Type> result;
				if (!s_conventionTypes.TryGetValue(assembly, out result))
				{
					result = new Dictionary<string, Type>();
					Type[] types;
					try
					{
						// GetTypes fails as a whole when some types cannot load; the catch keeps
						// the ones that did load.
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException ex)
					{
						types = ex.Types.Where(x => x != null).ToArray();
					}
					foreach (Type type in types)
					{
						// Only concrete ActionContent types with a public parameterless
						// constructor, since CreateContent builds them with
						// Activator.CreateInstance; a later type with the same simple name
						// replaces an earlier one.
						if (typeof(ActionContent).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
							result[type.Name] = type;
					}
					s_conventionTypes[assembly] = result;
				}
				return result;
			}
		}

		#region Building the view

		/// <summary>
		/// Builds even when the designer is not loaded yet; Clear resets the root content first, so
		/// Build does not return early.
		/// </summary>
		private static void OnRootActionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ActionDesigner designer = (ActionDesigner)d;
			designer.Clear();
			designer.Build();
		}

		private void Build()
		{
			ActionBase root = RootAction;
			// Nothing to show without a root, and an existing tree is not built twice.
			if (root == null || m_rootContent != null)
				return;
			m_rootContent = CreateTree(root, null, null);
			m_host.Child = m_rootContent;
		}

		private void Clear()
		{
			// Noted before clearing so SelectionChanged is raised only when a selection actually
			// disappears.
			bool hadSelection = m_selection.Count > 0;
			// Detaches recursively, unsubscribing each content from its action and list.
			if (m_rootContent != null)
				Detach(m_rootContent);
			m_rootContent = null;
			m_host.Child = null;
			m_contents.Clear();
			m_selection.Clear();
			if (hadSelection)
				RaiseEvent(new RoutedEventArgs(SelectionChangedEvent, this));
		}

		/// <summary>
		/// Creates the content for one action, registers it in the map, hooks it to the model, then
		/// recursively builds its children through BuildBody.
		/// </summary>
		private ActionContent CreateTree(ActionBase action, ActionContent parent, string slotName)
		{
			ActionContent content = CreateContent(action);
			content.Action = action;
			content.ParentContent = parent;
			content.SlotName = slotName;
			m_contents[action] = content;

			// The delegate is kept on the content because Detach must unsubscribe this same
			// instance; a new lambda would not match it.
			content.PropertyHandler = (s, e) => OnActionPropertyChanged(content, e);
			action.DesignerPropertyChanged += content.PropertyHandler;
			CompositeAction list = action as CompositeAction;
			if (list != null)
			{
				// Any change of the list, whatever its kind, rebuilds the whole body of this
				// content.
				content.CollectionHandler = (s, e) => Rebuild(content);
				list.Actions.CollectionChanged += content.CollectionHandler;
			}

			BuildBody(content);
			// Made once per content from its command bindings; Rebuild does not recreate it.
			content.ContextMenu = CreateContextMenu(content);
			return content;
		}

		private void BuildBody(ActionContent content)
		{
			ActionBase action = content.Action;
			StackPanel body = new StackPanel();

			StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
			TextBlock name = new TextBlock { FontWeight = FontWeights.Bold, VerticalAlignment = VerticalAlignment.Center };
			// A header element from the content replaces the name block, but the name block is
			// still handed to SetLook and kept up to date there.
			header.Children.Add(content.CreateHeader() ?? name);
			// One button per distinct command bound on the content, targeting the content so that
			// its own binding handles the command.
			foreach (RoutedUICommand command in GetContentCommands(content))
			{
				header.Children.Add(new Button
				{
					Content = command.Text,
					Command = command,
					CommandTarget = content,
					Margin = new Thickness(6, 0, 0, 0),
					Padding = new Thickness(4, 0, 4, 0),
					Focusable = false,
				});
			}
			body.Children.Add(header);

			bool hasSlots = false;
			foreach (KeyValuePair<DependencyProperty, ActionBase> slot in GetSlotChildren(action))
			{
				// A property pointing at this action or an ancestor is not shown again; without
				// this check the recursion would not end.
				if (IsShownAbove(content, slot.Value))
					continue;
				// The property name becomes SlotName, which UpdateLook shows as the header when
				// the child action has no name.
				ActionContent child = CreateTree(slot.Value, content, slot.Key.Name);
				content.ChildContents.Add(child);
				hasSlots = true;

				StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
				// The label row appears only for a named child; an unnamed child already shows the
				// slot name as its header.
				if (slot.Value.Name != null)
					row.Children.Add(new TextBlock { Text = slot.Key.Name + ":", Foreground = Brushes.Gray, Margin = new Thickness(0, 4, 4, 0) });
				row.Children.Add(child);
				body.Children.Add(row);
			}

			CompositeAction list = action as CompositeAction;
			if (list != null)
			{
				// List children are indented under their parent, in list order.
				StackPanel items = new StackPanel { Margin = new Thickness(16, 2, 0, 0) };
				foreach (ActionBase item in list.Actions)
				{
					ActionContent child = CreateTree(item, content, null);
					content.ChildContents.Add(child);
					items.Children.Add(child);
				}
				if (list.Actions.Count == 0)
					items.Children.Add(CreateHint("(empty)"));
				body.Children.Add(items);
			}
			else if (action is CompositeActionBase && !hasSlots)
			{
				// A slot container with no filled slot shows its EmptyText, or "(empty)" when it
				// has none.
				body.Children.Add(CreateHint(GetEmptyText(action) ?? "(empty)"));
			}

			// Called last, once the body is complete, so that the look is applied to the finished
			// element.
			content.SetLook(name, body);
		}

		/// <summary>
		/// Returns whether <paramref name="action"/> is shown by <paramref name="content"/> or one of its ancestors (a
		/// property referring back up the tree is not a slot).
		/// </summary>
		private static bool IsShownAbove(ActionContent content, ActionBase action)
		{
			// Starts with the content itself, so an action whose property refers back to itself is
			// skipped too.
			for (ActionContent c = content; c != null; c = c.ParentContent)
			{
				if (c.Action == action)
					return true;
			}
			return false;
		}

		private static TextBlock CreateHint(string text)
		{
			return new TextBlock { Text = text, Foreground = Brushes.Gray, FontStyle = FontStyles.Italic };
		}

		/// <summary>
		/// Returns the action-valued local values of <paramref name="action"/> (its slots), in registration order.
		/// </summary>
		private static IEnumerable<KeyValuePair<DependencyProperty, ActionBase>> GetSlotChildren(ActionBase action)
		{
			List<KeyValuePair<DependencyProperty, ActionBase>> slots = new List<KeyValuePair<DependencyProperty, ActionBase>>();
			// Only locally set values are enumerated, so slots left at their default are not
			// listed.
			LocalValueEnumerator values = action.GetLocalValueEnumerator();
			while (values.MoveNext())
			{
				LocalValueEntry entry = values.Current;
				ActionBase child = entry.Value as ActionBase;
				// Parent also holds an ActionBase but points up the tree, not at a slot child.
				if (child != null && entry.Property != ActionBase.ParentProperty)
					slots.Add(new KeyValuePair<DependencyProperty, ActionBase>(entry.Property, child));
			}
			// GlobalIndex grows with registration order, giving a stable slot order across
			// rebuilds.
			return slots.OrderBy(x => x.Key.GlobalIndex);
		}

		/// <summary>
		/// Returns the text an empty slot container shows (its string property "EmptyText", if it has one).
		/// </summary>
		private static string GetEmptyText(ActionBase action)
		{
			PropertyInfo property = action.GetType().GetProperty("EmptyText", BindingFlags.Public | BindingFlags.Instance);
			// Only a public, non-indexed string property counts; anything else gives null and the
			// default hint.
			if (property != null && property.PropertyType == typeof(string) && property.GetIndexParameters().Length == 0)
				return (string)property.GetValue(action, null);
			return null;
		}

		private static IEnumerable<RoutedUICommand> GetContentCommands(ActionContent content)
		{
			// Several bindings may name the same command, so duplicates are removed.
			return content.CommandBindings.Cast<CommandBinding>().Select(x => x.Command).OfType<RoutedUICommand>().Distinct().ToList();
		}

		private ContextMenu CreateContextMenu(ActionContent content)
		{
			ContextMenu menu = new ContextMenu();
			foreach (RoutedUICommand command in GetContentCommands(content))
			{
				// With no header set, the menu item takes its text from the routed command.
				menu.Items.Add(new MenuItem { Command = command, CommandTarget = content });
			}
			// A separator is added only when there are content commands to divide from the
			// designer's own.
			if (menu.Items.Count > 0)
				menu.Items.Add(new Separator());
			// Delete and enable/disable target the designer, so they act on the whole selection;
			// right-click selects the content first.
			menu.Items.Add(new MenuItem { Command = ApplicationCommands.Delete, CommandTarget = this });
			menu.Items.Add(new MenuItem { Command = ToggleEnabledCommand, CommandTarget = this });
			return menu;
		}

		private void OnActionPropertyChanged(ActionContent content, DependencyPropertyChangedEventArgs e)
		{
			// Name and enabled changes only need the look refreshed; every other forwarded change
			// concerns a child slot and needs the children rebuilt.
			if (e.Property == ActionBase.NameProperty || e.Property == ActionBase.EnabledProperty)
				content.UpdateLook();
			else
				Rebuild(content);
		}

		/// <summary>
		/// Rebuilds the children of <paramref name="content"/> after a change of the model, keeping the selection.
		/// </summary>
		private void Rebuild(ActionContent content)
		{
			// Ignores a content that is no longer the one mapped for its action, so a replaced
			// content does not rebuild.
			if (!m_contents.ContainsKey(content.Action) || m_contents[content.Action] != content)
				return;

			// Taken before detaching, because Detach removes the rebuilt contents from the
			// selection.
			List<ActionBase> selected = m_selection.Select(x => x.Action).ToList();
			// Only the children are detached; the content itself keeps its handlers and its place
			// in the parent.
			foreach (ActionContent child in content.ChildContents)
				Detach(child);
			content.ChildContents.Clear();
			BuildBody(content);

			// Selected actions that are still shown are mapped to their new contents; the rest
			// drop out of the selection.
			List<ActionContent> kept = new List<ActionContent>();
			foreach (ActionBase action in selected)
			{
				ActionContent c;
				if (m_contents.TryGetValue(action, out c))
					kept.Add(c);
			}
			// SetSelection compares by action, so a rebuild that keeps the same selected actions
			// raises no SelectionChanged.
			SetSelection(kept);
		}

		private void Detach(ActionContent content)
		{
			// Children first, so the whole subtree stops listening to the model.
			foreach (ActionContent child in content.ChildContents)
				Detach(child);

			ActionBase action = content.Action;
			action.DesignerPropertyChanged -= content.PropertyHandler;
			CompositeAction list = action as CompositeAction;
			if (list != null && content.CollectionHandler != null)
				list.Actions.CollectionChanged -= content.CollectionHandler;

			ActionContent mapped;
			// Removes the map entry only if it still points to this content, since a newer content
			// may own the key.
			if (m_contents.TryGetValue(action, out mapped) && mapped == content)
				m_contents.Remove(action);
			// A removed content is unmarked, so a later rebuild cannot leave it selected or
			// highlighted.
			if (m_selection.Remove(content))
				content.IsSelected = false;
			if (m_dropTarget == content)
				m_dropTarget = null;
		}

		#endregion

		#region Selection

		private void SetSelection(IList<ActionContent> contents)
		{
			// Changed when the counts differ or any position holds another action: [A,B] to [B,A]
			// is a change, while new contents for the same A and B are not.
			bool changed = contents.Count != m_selection.Count || contents.Where((c, i) => m_selection[i].Action != c.Action).Any();
			// Old flags are cleared before the new ones are set, so a content in both lists ends
			// up selected.
			foreach (ActionContent c in m_selection)
				c.IsSelected = false;
			m_selection.Clear();
			m_selection.AddRange(contents);
			foreach (ActionContent c in m_selection)
				c.IsSelected = true;
			if (changed)
				RaiseEvent(new RoutedEventArgs(SelectionChangedEvent, this));
		}

		/// <summary>
		/// Returns the innermost content holding <paramref name="element"/>; null when outside any content or, with
		/// <paramref name="stopAtControls"/>, on a button or scroll bar.
		/// </summary>
		private static ActionContent FindContent(DependencyObject element, bool stopAtControls)
		{
			for (DependencyObject d = element; d != null; d = GetParent(d))
			{
				// With stopAtControls, a click on a command button or scroll bar counts as outside
				// every content.
				if (stopAtControls && (d is ButtonBase || d is ScrollBar))
					return null;
				ActionContent content = d as ActionContent;
				if (content != null)
					return content;
			}
			return null;
		}

		private static DependencyObject GetParent(DependencyObject d)
		{
			// VisualTreeHelper accepts only visuals; other elements, such as text runs, are
			// followed through their logical parent.
			if (d is Visual || d is System.Windows.Media.Media3D.Visual3D)
				return VisualTreeHelper.GetParent(d);
			return LogicalTreeHelper.GetParent(d);
		}

		/// <inheritdoc/>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);
			DependencyObject source = e.OriginalSource as DependencyObject;
			for (DependencyObject d = source; d != null; d = GetParent(d))
			{
				// Presses on buttons or scroll bars are left to them: no focus change, no
				// selection, no drag.
				if (d is ButtonBase || d is ScrollBar)
					return;
			}

			// Taking focus lets keyboard commands reach the designer and may re-announce the
			// current selection through OnIsKeyboardFocusWithinChanged.
			Focus();
			ActionContent content = FindContent(source, true);
			// Kept both as the drag candidate and for the click test on button up.
			m_dragContent = content;
			m_dragStart = e.GetPosition(this);
			// A press on empty space passes null, which clears the selection unless Ctrl or Shift
			// is held.
			Select(content, Keyboard.Modifiers);
		}

		/// <summary>
		/// When the designer gets the focus back, announces its selection again (so that other views show it).
		/// </summary>
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnIsKeyboardFocusWithinChanged(e);
			// Raised with the unchanged selection so that listeners show it again.
			if ((bool)e.NewValue && m_selection.Count > 0)
				RaiseEvent(new RoutedEventArgs(SelectionChangedEvent, this));
		}

		/// <inheritdoc/>
		protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseRightButtonDown(e);
			ActionContent content = FindContent(e.OriginalSource as DependencyObject, true);
			// Right-clicking an unselected content selects it alone; right-clicking a selected one
			// keeps a multi-selection for the context menu.
			if (content != null && !content.IsSelected)
				Select(content, ModifierKeys.None);
		}

		/// <inheritdoc/>
		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonUp(e);
			// A click (no drag) on one of several selected actions selects it alone.
			if (m_dragContent != null && Keyboard.Modifiers == ModifierKeys.None && m_selection.Count > 1 && m_selection.Contains(m_dragContent))
				SetSelection(new ActionContent[] { m_dragContent });
			// Cleared on every release, so a later move without a press never starts a drag.
			m_dragContent = null;
		}

		private void Select(ActionContent content, ModifierKeys modifiers)
		{
			List<ActionContent> selection = new List<ActionContent>(m_selection);
			// Ctrl toggles the content in or out of the selection.
			if ((modifiers & ModifierKeys.Control) != 0)
			{
				if (content != null && !selection.Remove(content))
					selection.Add(content);
			}
			else if ((modifiers & ModifierKeys.Shift) != 0)
			{
				// Shift only adds the content; there is no range selection.
				if (content != null && !selection.Contains(content))
					selection.Add(content);
			}
			else
			{
				// A plain press on a selected content keeps the whole selection so it can be
				// dragged; button up narrows it to that content if no drag happened.
				if (content != null && content.IsSelected)
					return;
				selection.Clear();
				if (content != null)
					selection.Add(content);
			}
			SetSelection(selection);
		}

		#endregion

		#region Drag and drop

		/// <inheritdoc/>
		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			base.OnPreviewMouseMove(e);
			// Only a press that landed on a content, with the left button still held, may start a
			// drag.
			if (m_dragContent == null || e.LeftButton != MouseButtonState.Pressed)
				return;

			Vector offset = e.GetPosition(this) - m_dragStart;
			// Below the system distance on both axes the movement is still a click.
			if (Math.Abs(offset.X) < SystemParameters.MinimumHorizontalDragDistance
				&& Math.Abs(offset.Y) < SystemParameters.MinimumVerticalDragDistance)
				return;

			ActionContent content = m_dragContent;
			// Cleared before the drag so that button up does not narrow the selection and further
			// moves do not start another drag.
			m_dragContent = null;
			// Only the pressed content's action, through CreateDragDataAction, is dragged, not the
			// whole selection.
			ActionBase[] actions = CreateDragDataAction(content.Action).ToArray();
			if (actions.Length == 0)
				return;

			DragActionData data = new DragActionData(actions) { Source = this };
			DragDropEffects allowed = DragDropEffects.Copy;
			// Move is offered only when every dragged action may be removed and none is the root.
			if (actions.All(a => a.CanRemove && a != RootAction))
				allowed |= DragDropEffects.Move;
			// DoDragDrop returns when the drag ends; the highlight is then cleared even if the
			// drop went elsewhere.
			DragDrop.DoDragDrop(content, data, allowed);
			SetDropTarget(null);
		}

		/// <inheritdoc/>
		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			ActionContent target;
			int index;
			// The same computation as the drop, so the feedback matches what dropping would do.
			e.Effects = GetDrop(e, out target, out index);
			SetDropTarget(target);
			e.Handled = true;
		}

		/// <inheritdoc/>
		protected override void OnDragEnter(DragEventArgs e)
		{
			// Entering is treated like moving, giving feedback at once.
			OnDragOver(e);
		}

		/// <inheritdoc/>
		protected override void OnDragLeave(DragEventArgs e)
		{
			base.OnDragLeave(e);
			SetDropTarget(null);
		}

		/// <inheritdoc/>
		protected override void OnDrop(DragEventArgs e)
		{
			base.OnDrop(e);
			// The drop point is evaluated again, since it may differ from the last DragOver.
			SetDropTarget(null);
			e.Handled = true;

			ActionContent target;
			int index;
			DragDropEffects effect = GetDrop(e, out target, out index);
			e.Effects = effect;
			if (effect == DragDropEffects.None)
				return;

			// GetDrop already checked that DragActionData is present.
			DragActionData data = (DragActionData)e.Data.GetData(typeof(DragActionData));
			// Accepts only lets a CompositeActionBase become the target.
			CompositeActionBase targetAction = (CompositeActionBase)target.Action;
			CompositeAction list = targetAction as CompositeAction;
			bool move = effect == DragDropEffects.Move;
			List<ActionBase> added = new List<ActionBase>();

			// All insertions and removals form one undo step.
			using (UndoManager.BeginGroup("Diagram drop"))
			{
				foreach (ActionBase dragged in data.Actions)
				{
					ActionBase action = dragged;
					if (move)
					{
						if (list != null && action.Parent == list)
						{
							// Moving an item forward in its own list: removing it shifts later
							// items up. With [A,B,C,D], A dropped at index 3 gives index 2, and
							// the list becomes [B,C,A,D].
							int oldIndex = list.Actions.IndexOf(action);
							if (oldIndex >= 0 && oldIndex < index)
								index--;
						}
						// Remove raises Removed for slot owners and takes the action out of its
						// parent list.
						action.Remove();
					}
					else
					{
						// Palette items are shared prototypes: insert a copy. Building the copy is not an edit.
						using (UndoManager.BeginDummyGroup())
							action = (ActionBase)dragged.Clone();
					}

					// Index-based insertion is used only when the list says so; otherwise
					// AddAction places the action.
					if (list != null && list.ShouldAddOrdered(action))
					{
						// Clamped to 0..Count, since removals during a move can shorten the list.
						index = Math.Max(0, Math.Min(index, list.Actions.Count));
						list.Actions.Insert(index, action);
						// Advanced so that several dropped actions keep their dragged order.
						index++;
					}
					else
					{
						targetAction.AddAction(action);
					}
					added.Add(action);
				}
			}

			// Focus and selection go to the inserted actions, which SelectActions also scrolls
			// into view.
			Focus();
			SelectActions(added);
		}

		/// <summary>
		/// Works out the effect of dropping the dragged data at the mouse position, the content that takes it and, for a
		/// list, the insertion index.
		/// </summary>
		private DragDropEffects GetDrop(DragEventArgs e, out ActionContent target, out int index)
		{
			target = null;
			index = -1;
			// Only DragActionData is understood; other data, an empty drag or an unbuilt view
			// gives None.
			DragActionData data = e.Data.GetDataPresent(typeof(DragActionData)) ? e.Data.GetData(typeof(DragActionData)) as DragActionData : null;
			if (data == null || data.Actions.Length == 0 || m_rootContent == null)
				return DragDropEffects.None;

			DragDropEffects effect = DragDropEffects.Copy;
			// Move only for drags from this same designer, when the source allows it and Ctrl is
			// not held; everything else copies.
			if (data.Source == this && (e.AllowedEffects & DragDropEffects.Move) != 0 && (e.KeyStates & DragDropKeyStates.ControlKey) == 0)
				effect = DragDropEffects.Move;
			// If the source does not allow the chosen effect, the drop is refused rather than
			// changed to the other effect.
			if ((e.AllowedEffects & effect) == 0)
				return DragDropEffects.None;
			bool move = effect == DragDropEffects.Move;

			ActionContent child = null;
			// Walks from the innermost content under the pointer up to the root; child is the
			// content just below c, so the innermost accepting content wins.
			for (ActionContent c = FindContent(e.OriginalSource as DependencyObject, false); c != null; child = c, c = c.ParentContent)
			{
				if (Accepts(c, data.Actions, move))
				{
					target = c;
					CompositeAction list = c.Action as CompositeAction;
					if (list != null)
					{
						// Inserts before or after the child under the pointer: a child at index 2,
						// 40 high, with the pointer at Y 25 gives index 3. No child, or a slot
						// child not in the list, appends.
						index = child == null ? -1 : list.Actions.IndexOf(child.Action);
						if (index < 0)
							index = list.Actions.Count;
						else if (e.GetPosition(child).Y > child.ActualHeight / 2)
							index++;
					}
					return effect;
				}
			}

			// Over empty space: the first list of the tree (breadth first) that takes the data, at its end.
			Queue<ActionContent> queue = new Queue<ActionContent>();
			// Only lists are considered here; slot containers are never chosen for empty space.
			queue.Enqueue(m_rootContent);
			while (queue.Count > 0)
			{
				ActionContent c = queue.Dequeue();
				CompositeAction list = c.Action as CompositeAction;
				if (list != null && Accepts(c, data.Actions, move))
				{
					target = c;
					index = list.Actions.Count;
					return effect;
				}
				foreach (ActionContent x in c.ChildContents)
					queue.Enqueue(x);
			}
			return DragDropEffects.None;
		}

		/// <summary>
		/// Returns whether the action of <paramref name="content"/> can take all <paramref name="actions"/>.
		/// </summary>
		private static bool Accepts(ActionContent content, ActionBase[] actions, bool move)
		{
			// Only composites can take actions.
			CompositeActionBase composite = content.Action as CompositeActionBase;
			if (composite == null)
				return false;
			// A slot takes one action; a list takes several.
			if (!(composite is CompositeAction) && actions.Length != 1)
				return false;
			// An action cannot be moved into itself or below itself.
			for (ActionContent c = content; c != null; c = c.ParentContent)
			{
				// Covers the target and every ancestor: dropping into a dragged action or its
				// descendant is refused.
				if (actions.Contains(c.Action))
					return false;
			}
			foreach (ActionBase action in actions)
			{
				// The target may not take itself, and it decides per action through CanAddAction.
				if (action == composite || !composite.CanAddAction(action))
					return false;
			}
			return true;
		}

		private void SetDropTarget(ActionContent target)
		{
			// No change means no redraw.
			if (m_dropTarget == target)
				return;
			if (m_dropTarget != null)
				m_dropTarget.IsDropTarget = false;
			m_dropTarget = target;
			if (m_dropTarget != null)
				m_dropTarget.IsDropTarget = true;
		}

		#endregion

		#region Commands

		private IEnumerable<ActionBase> GetSelectedActions(Func<ActionBase, bool> predicate)
		{
			// The root is never deleted or toggled; ToList gives a fixed list that rebuilds during
			// the edit cannot alter.
			return m_selection.Select(x => x.Action).Where(x => x != RootAction && predicate(x)).ToList();
		}

		private void CanExecuteDelete(object sender, CanExecuteRoutedEventArgs e)
		{
			// Enabled when at least one selected non-root action may be removed.
			e.CanExecute = GetSelectedActions(x => x.CanRemove).Any();
			e.Handled = true;
		}

		private void ExecuteDelete(object sender, ExecutedRoutedEventArgs e)
		{
			List<ActionBase> actions = GetSelectedActions(x => x.CanRemove).ToList();
			// Each removal goes into one undo step.
			using (UndoManager.BeginGroup("Delete actions"))
			{
				foreach (ActionBase action in actions)
					action.Remove();
			}
			e.Handled = true;
		}

		private void CanExecuteToggleEnabled(object sender, CanExecuteRoutedEventArgs e)
		{
			// Enabled when at least one selected non-root action may be disabled.
			e.CanExecute = GetSelectedActions(x => x.CanDisable).Any();
			e.Handled = true;
		}

		private void ExecuteToggleEnabled(object sender, ExecutedRoutedEventArgs e)
		{
			List<ActionBase> actions = GetSelectedActions(x => x.CanDisable).ToList();
			if (actions.Count == 0)
				return;
			// The first action sets the direction: with A disabled first and B enabled, both
			// become enabled.
			bool enabled = !actions[0].Enabled;
			using (UndoManager.BeginGroup("Enable/disable actions"))
			{
				// Each change is recorded in the undo group by the Enabled property's change
				// callback.
				foreach (ActionBase action in actions)
					action.Enabled = enabled;
			}
			e.Handled = true;
		}

		#endregion
	}
}
