using System;
using System.Collections.Generic;
using System.ComponentModel;
using LorroRex.Wpf.Localization;

namespace LorroRex.Wpf.Controls
{
	/// <summary>
	/// A property of one or more objects as the property editor shows it: name, description and a common value that is
	/// written to every object through the property's setter, as one undo step.
	/// </summary>
	public class EditablePropertyInfo : INotifyPropertyChanged
	{
		private readonly PropertyDescriptor m_property;
		private readonly PropertyDescriptor[] m_descriptors;
		private readonly object[] m_components;
		private bool m_attached;

		/// <summary>
		/// Creates the information of one property shared by several objects.
		/// </summary>
		/// <param name="descriptors">The property's descriptor for each object.</param>
		/// <param name="components">The objects.</param>
		internal EditablePropertyInfo(PropertyDescriptor[] descriptors, object[] components)
		{
			m_property = descriptors[0];
			m_descriptors = descriptors;
			m_components = components;
		}

		/// <summary>
		/// Occurs when <see cref="Value"/> changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Gets the property (its descriptor for the first object).
		/// </summary>
		public PropertyDescriptor Property
		{
			get { return m_property; }
		}

		/// <summary>
		/// Gets the localized name of the property, else its display name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return LocalizationManager.Instance.GetPropertyText(m_components[0].GetType(), m_property.Name, null)
					?? m_property.DisplayName;
			}
		}

		/// <summary>
		/// Gets the localized description of the property, else its description attribute (null if empty).
		/// </summary>
		public string Description
		{
			get
			{
				string text = LocalizationManager.Instance.GetPropertyText(m_components[0].GetType(), m_property.Name, ".Description")
					?? m_property.Description;
				return string.IsNullOrEmpty(text) ? null : text;
			}
		}

		/// <summary>
		/// Gets the type of the property.
		/// </summary>
		public Type PropertyType
		{
			get { return m_property.PropertyType; }
		}

		/// <summary>
		/// Gets whether the value can be written on every object.
		/// </summary>
		public bool IsEditable
		{
			get { return Array.TrueForAll(m_descriptors, x => !x.IsReadOnly); }
		}

		/// <summary>
		/// Gets the value shared by all objects (null if they differ) or sets it on all of them.
		/// </summary>
		public object Value
		{
			get
			{
				object value = m_descriptors[0].GetValue(m_components[0]);
				for (int i = 1; i < m_components.Length; i++)
					if (!Equals(value, m_descriptors[i].GetValue(m_components[i])))
						return null;
				return value;
			}
			set
			{
				using (UndoManager.BeginGroup(DisplayName))
				{
					for (int i = 0; i < m_components.Length; i++)
					{
						object old = m_descriptors[i].GetValue(m_components[i]);
						if (Equals(value, old))
							continue;
						int recorded = UndoManager.RecordedCount;
						m_descriptors[i].SetValue(m_components[i], value);
						// A property that records none of its changes itself is recorded here.
						if (UndoManager.RecordedCount == recorded)
							UndoManager.Add(new SetValueAction(m_descriptors[i], m_components[i], old, value), true);
					}
				}
				OnValueChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns the display name.
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		/// Merges the information of the same property of several objects; null if the property is not the same on all.
		/// </summary>
		internal static EditablePropertyInfo Merge(IList<EditablePropertyInfo> infos)
		{
			List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
			List<object> components = new List<object>();
			foreach (EditablePropertyInfo info in infos)
			{
				if (info.PropertyType != infos[0].PropertyType)
					return null;
				descriptors.AddRange(info.m_descriptors);
				components.AddRange(info.m_components);
			}
			return new EditablePropertyInfo(descriptors.ToArray(), components.ToArray());
		}

		/// <summary>
		/// Starts or stops following changes of the value on the objects.
		/// </summary>
		internal void SetAttached(bool attached)
		{
			if (attached == m_attached)
				return;
			m_attached = attached;
			for (int i = 0; i < m_components.Length; i++)
			{
				if (!m_descriptors[i].SupportsChangeEvents)
					continue;
				if (attached)
					m_descriptors[i].AddValueChanged(m_components[i], OnValueChanged);
				else
					m_descriptors[i].RemoveValueChanged(m_components[i], OnValueChanged);
			}
			if (attached)
				OnValueChanged(this, EventArgs.Empty);
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs("Value"));
		}

		/// <summary>A recorded change of a property value made through its descriptor.</summary>
		private sealed class SetValueAction : IUndoManagerAction
		{
			private readonly PropertyDescriptor m_descriptor;
			private readonly object m_component;
			private readonly object m_oldValue;
			private readonly object m_newValue;

			public SetValueAction(PropertyDescriptor descriptor, object component, object oldValue, object newValue)
			{
				m_descriptor = descriptor;
				m_component = component;
				m_oldValue = oldValue;
				m_newValue = newValue;
			}

			public string Name
			{
				get { return m_descriptor.DisplayName; }
			}

			public void Execute()
			{
				m_descriptor.SetValue(m_component, m_newValue);
			}

			public void Unexecute()
			{
				m_descriptor.SetValue(m_component, m_oldValue);
			}
		}
	}
}
