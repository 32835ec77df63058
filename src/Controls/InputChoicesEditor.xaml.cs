/*
 * Shows an observable collection of strings as one line per item and writes text edits back into
 * the collection. Assigning Choices moves a weak collection-changed listener from the old
 * collection to the new one and regenerates the text. Changes to the collection, delivered through
 * ReceiveWeakEvent, also regenerate the text. A text edit clears the collection and refills it,
 * and m_updatingChoices suppresses the echo in each direction.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Controls
{
	public partial class InputChoicesEditor : UserControl, IWeakEventListener
	{
		public static readonly DependencyProperty ChoicesProperty =
			DependencyProperty.Register("Choices", typeof(ObservableCollection<string>), typeof(InputChoicesEditor), new PropertyMetadata(null, OnChoicesChanged));
		internal static readonly DependencyProperty ChoicesTextProperty =
			DependencyProperty.Register("ChoicesText", typeof(string), typeof(InputChoicesEditor), new PropertyMetadata(null, OnChoicesTextChanged));

		public ObservableCollection<string> Choices
		{
			get { return (ObservableCollection<string>) GetValue(ChoicesProperty); }
			set { SetValue(ChoicesProperty, value); }
		}
		internal string ChoicesText
		{
			get { return (string) GetValue(ChoicesTextProperty); }
			set { SetValue(ChoicesTextProperty, value); }
		}

		private bool m_updatingChoices;

		public InputChoicesEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Handles only CollectionChangedEventManager events and returns false for any other
		/// manager.
		/// </summary>
		protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(CollectionChangedEventManager))
			{
				OnChoicesCollectionChanged(sender, (NotifyCollectionChangedEventArgs) e);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Forwards to the virtual method so that subclasses can handle more managers.
		/// </summary>
		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			return ReceiveWeakEvent(managerType, sender, e);
		}

		private static void OnChoicesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var _this = (InputChoicesEditor) d;
			if (e.OldValue != null)
			{
				// The weak listener stops a collection that lives longer than the editor from
				// keeping the editor alive.
				CollectionChangedEventManager.RemoveListener((INotifyCollectionChanged) e.OldValue, _this);
			}
			if (e.NewValue != null)
			{
				CollectionChangedEventManager.AddListener((INotifyCollectionChanged) e.NewValue, _this);
			}

			// Runs even when the new value is null, which leaves the text empty.
			_this.RefreshChoicesText();
		}

		private static void OnChoicesTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var _this = (InputChoicesEditor) d;
			// Skipped when the text came from RefreshChoicesText, because otherwise the collection
			// would be rebuilt from its own text.
			if (!_this.m_updatingChoices)
			{
				var choices = _this.Choices;
				// With no collection, text edits are not stored.
				if (choices != null)
				{
					_this.m_updatingChoices = true;
					try
					{
						using (UndoManager.BeginGroup())
						{
							choices.Clear();
							// Each line is trimmed and blank lines are dropped. For example, "  A
							// \n\nB\n" yields the items "A" and "B".
							using (var reader = new StringReader((string) e.NewValue))
							{
								string line;
								while ((line = reader.ReadLine()) != null)
								{
									line = line.Trim();
									if (line.Length > 0)
									{
										choices.Add(line);
									}
								}
							}
						}
					}
					finally
					{
						_this.m_updatingChoices = false;
					}
				}
			}
		}

		private void OnChoicesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The flag is true during the clear-and-add loop, so those per-item changes do not
			// rewrite the text being typed.
			if (!m_updatingChoices)
			{
				RefreshChoicesText();
			}
		}

		private void RefreshChoicesText()
		{
			var sb = new StringBuilder();
			var choices = Choices;
			if (choices != null)
			{
				foreach (var item in choices)
				{
					// AppendLine ends every item with a newline, so ["A","B"] gives "A", newline,
					// "B", newline. Reading that back drops the trailing empty line.
					sb.AppendLine(item);
				}
			}
			// Stops OnChoicesTextChanged from rebuilding the collection from the text just
			// generated.
			m_updatingChoices = true;
			try
			{
				ChoicesText = sb.ToString();
			}
			finally
			{
				m_updatingChoices = false;
			}
		}
	}
}
