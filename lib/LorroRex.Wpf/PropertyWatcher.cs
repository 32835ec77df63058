using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace LorroRex.Wpf
{
	/// <summary>
	/// Arguments of <see cref="PropertyWatcher{T}.CheckValue"/>: the handler stores the current value.
	/// </summary>
	public class PropertyWatcherCheckEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the current value of the watched property.
		/// </summary>
		public object Value { get; set; }
	}

	/// <summary>
	/// Polls a value that has no change notification (asking <see cref="CheckValue"/> on the UI thread)
	/// and offers it as a bindable <see cref="Value"/>.
	/// </summary>
	/// <typeparam name="T">Type of the value.</typeparam>
	public class PropertyWatcher<T> : INotifyPropertyChanged
	{
		private readonly DispatcherTimer m_timer;
		private T m_value;

		/// <summary>
		/// Creates a watcher that polls four times a second once started.
		/// </summary>
		public PropertyWatcher()
		{
			m_timer = new DispatcherTimer(DispatcherPriority.Background);
			m_timer.Interval = TimeSpan.FromMilliseconds(250);
			m_timer.Tick += delegate { Check(); };
		}

		/// <summary>
		/// Occurs on every poll; the handler sets <see cref="PropertyWatcherCheckEventArgs.Value"/>.
		/// </summary>
		public event EventHandler<PropertyWatcherCheckEventArgs> CheckValue;

		/// <summary>
		/// Occurs when <see cref="Value"/> changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Gets the value found by the last poll.
		/// </summary>
		public T Value
		{
			get { return m_value; }
			private set
			{
				if (Equals(m_value, value))
					return;
				m_value = value;
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
					handler(this, new PropertyChangedEventArgs("Value"));
			}
		}

		/// <summary>
		/// Polls once now, then periodically.
		/// </summary>
		public void Start()
		{
			Check();
			m_timer.Start();
		}

		private void Check()
		{
			EventHandler<PropertyWatcherCheckEventArgs> handler = CheckValue;
			if (handler == null)
				return;
			PropertyWatcherCheckEventArgs e = new PropertyWatcherCheckEventArgs();
			e.Value = m_value;
			handler(this, e);
			Value = e.Value is T ? (T)e.Value : default(T);
		}
	}
}
