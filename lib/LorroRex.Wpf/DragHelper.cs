using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LorroRex.Wpf
{
	/// <summary>
	/// Detects the start of a drag with the left mouse button on an element: after a button press that
	/// <see cref="ConsiderDrag"/> accepts, the mouse must move farther than <see cref="DragThreshold"/>
	/// before <see cref="DragStarted"/> is raised.
	/// </summary>
	public class DragHelper
	{
		private UIElement m_owner;
		private Size m_dragThreshold = new Size(SystemParameters.MinimumHorizontalDragDistance, SystemParameters.MinimumVerticalDragDistance);
		private Size m_captureThreshold;
		private bool m_pending;
		private bool m_captured;
		private Point m_start;

		/// <summary>
		/// Occurs once per button press when the mouse has moved past <see cref="DragThreshold"/>.
		/// The offsets are the press position relative to <see cref="Owner"/>.
		/// </summary>
		public event DragStartedEventHandler DragStarted;

		/// <summary>
		/// Gets the element the helper is attached to.
		/// </summary>
		public UIElement Owner
		{
			get { return m_owner; }
		}

		/// <summary>
		/// Gets or sets the distance the mouse must move before the drag starts.
		/// Defaults to the system's minimum drag distance.
		/// </summary>
		public Size DragThreshold
		{
			get { return m_dragThreshold; }
			set { m_dragThreshold = value; }
		}

		/// <summary>
		/// Gets or sets the distance the mouse must move before the owner captures the mouse
		/// (only if <see cref="CaptureMouseOverride"/> returns true).
		/// </summary>
		public Size CaptureThreshold
		{
			get { return m_captureThreshold; }
			set { m_captureThreshold = value; }
		}

		/// <summary>
		/// Attaches the helper to the left mouse button preview events of an element.
		/// </summary>
		/// <param name="element">The element; it becomes the <see cref="Owner"/>.</param>
		public void AttachLeftPreview(UIElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			m_owner = element;
			element.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseXButtonDown), true);
			element.AddHandler(UIElement.PreviewMouseMoveEvent, new MouseEventHandler(OnMouseMove), true);
			element.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseXButtonUp), true);
		}

		/// <summary>
		/// Handles a button press: remembers the start point when <see cref="ConsiderDrag"/> accepts it.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		public virtual void OnMouseXButtonDown(object sender, MouseButtonEventArgs e)
		{
			Reset();
			if (m_owner == null || !ConsiderDrag(sender, e))
				return;
			m_start = e.GetPosition(m_owner);
			m_pending = true;
		}

		/// <summary>
		/// Decides whether a button press may start a drag. The default accepts every press.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected virtual bool ConsiderDrag(object sender, MouseEventArgs e)
		{
			return true;
		}

		/// <summary>
		/// Decides whether the owner captures the mouse past <see cref="CaptureThreshold"/>. The default is false.
		/// </summary>
		protected virtual bool CaptureMouseOverride()
		{
			return false;
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (!m_pending)
				return;
			if (e.LeftButton != MouseButtonState.Pressed)
			{
				Reset();
				return;
			}

			Vector delta = e.GetPosition(m_owner) - m_start;
			if (!m_captured && Exceeds(delta, m_captureThreshold) && CaptureMouseOverride())
				m_captured = m_owner.CaptureMouse();

			if (Exceeds(delta, m_dragThreshold))
			{
				Reset();
				DragStartedEventHandler handler = DragStarted;
				if (handler != null)
					handler(this, new DragStartedEventArgs(m_start.X, m_start.Y));
			}
		}

		private void OnMouseXButtonUp(object sender, MouseButtonEventArgs e)
		{
			Reset();
		}

		private void Reset()
		{
			m_pending = false;
			if (m_captured)
			{
				m_captured = false;
				if (m_owner.IsMouseCaptured)
					m_owner.ReleaseMouseCapture();
			}
		}

		private static bool Exceeds(Vector delta, Size threshold)
		{
			return Math.Abs(delta.X) >= threshold.Width || Math.Abs(delta.Y) >= threshold.Height;
		}
	}
}
