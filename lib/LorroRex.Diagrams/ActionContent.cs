using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorroRex.Diagrams
{
	/// <summary>
	/// Shows one action inside an <see cref="ActionDesigner"/>: its name, its slot children and its list of children.
	/// Subclasses add <see cref="UIElement.CommandBindings"/> for commands that act on the action (such as adding a branch);
	/// the designer offers each bound command as a button and in the context menu. The designer picks the subclass by the
	/// action type's name.
	/// </summary>
	public class ActionContent : ContentControl
	{
		private static readonly DependencyPropertyKey ActionPropertyKey =
			DependencyProperty.RegisterReadOnly("Action", typeof(ActionBase), typeof(ActionContent), new PropertyMetadata(null));

		/// <summary>Identifies the <see cref="Action"/> property.</summary>
		public static readonly DependencyProperty ActionProperty = ActionPropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey IsSelectedPropertyKey =
			DependencyProperty.RegisterReadOnly("IsSelected", typeof(bool), typeof(ActionContent), new PropertyMetadata(false, OnLookChanged));

		/// <summary>Identifies the <see cref="IsSelected"/> property.</summary>
		public static readonly DependencyProperty IsSelectedProperty = IsSelectedPropertyKey.DependencyProperty;

		private Border m_border;
		private TextBlock m_name;
		private bool m_isDropTarget;

		/// <summary>
		/// Creates an empty content; the designer assigns its action.
		/// </summary>
		public ActionContent()
		{
			Focusable = false;
			ChildContents = new List<ActionContent>();
		}

		/// <summary>
		/// Gets the action shown by this content.
		/// </summary>
		public ActionBase Action
		{
			get { return (ActionBase)GetValue(ActionProperty); }
			internal set { SetValue(ActionPropertyKey, value); }
		}

		/// <summary>
		/// Gets whether the action is selected in the designer.
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			internal set { SetValue(IsSelectedPropertyKey, value); }
		}

		/// <summary>The content of the action that holds this one (null for the root).</summary>
		internal ActionContent ParentContent { get; set; }

		/// <summary>The contents of the slot and list children, as built.</summary>
		internal List<ActionContent> ChildContents { get; private set; }

		/// <summary>Label of the slot this action fills in its parent, or null.</summary>
		internal string SlotName { get; set; }

		/// <summary>Handlers the designer attached to the action, kept to detach them.</summary>
		internal DependencyPropertyChangedEventHandler PropertyHandler { get; set; }

		/// <summary>Handler the designer attached to the action's list, kept to detach it.</summary>
		internal NotifyCollectionChangedEventHandler CollectionHandler { get; set; }

		/// <summary>
		/// Gets or sets whether the content is highlighted as the target of a drag in progress.
		/// </summary>
		internal bool IsDropTarget
		{
			get { return m_isDropTarget; }
			set
			{
				m_isDropTarget = value;
				UpdateLook();
			}
		}

		/// <summary>
		/// Creates the element that the header shows in place of the action's name, or null to show the name; the base
		/// returns null.
		/// </summary>
		protected internal virtual UIElement CreateHeader()
		{
			return null;
		}

		/// <summary>
		/// Places the header and body built by the designer into this content.
		/// </summary>
		internal void SetLook(TextBlock name, UIElement body)
		{
			m_name = name;
			m_border = new Border
			{
				BorderThickness = new Thickness(1),
				Padding = new Thickness(3),
				Margin = new Thickness(2),
				Child = body,
			};
			Content = m_border;
			UpdateLook();
		}

		/// <summary>
		/// Refreshes the name, the enabled look and the selection/drop highlight.
		/// </summary>
		internal void UpdateLook()
		{
			ActionBase action = Action;
			if (m_border == null || action == null)
				return;

			if (m_name != null)
			{
				m_name.Text = action.Name ?? SlotName;
				m_name.Visibility = m_name.Text == null ? Visibility.Collapsed : Visibility.Visible;
				m_name.Foreground = action.Enabled ? SystemColors.ControlTextBrush : Brushes.Gray;
				m_name.TextDecorations = action.Enabled ? null : TextDecorations.Strikethrough;
			}
			m_border.BorderBrush = IsSelected ? SystemColors.HighlightBrush : Brushes.Silver;
			m_border.BorderThickness = new Thickness(IsSelected ? 2 : 1);
			m_border.Background = m_isDropTarget ? Brushes.LightSkyBlue : (action.Enabled ? Brushes.White : Brushes.WhiteSmoke);
		}

		private static void OnLookChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ActionContent)d).UpdateLook();
		}
	}
}
