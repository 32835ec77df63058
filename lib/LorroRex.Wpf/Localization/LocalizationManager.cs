using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows;

namespace LorroRex.Wpf.Localization
{
	/// <summary>
	/// Holds the user interface culture and the resource managers that localize property names and descriptions
	/// (key <c>Type.Property</c> and <c>Type.Property.Description</c>, looked up along the base types).
	/// </summary>
	public class LocalizationManager : INotifyPropertyChanged
	{
		private static readonly LocalizationManager m_instance = new LocalizationManager();
		private readonly List<ResourceManager> m_resources = new List<ResourceManager>();
		private readonly HashSet<Uri> m_uris = new HashSet<Uri>();
		private CultureInfo m_culture = CultureInfo.CurrentUICulture;

		private LocalizationManager()
		{
		}

		/// <summary>
		/// Gets the single instance.
		/// </summary>
		public static LocalizationManager Instance
		{
			get { return m_instance; }
		}

		/// <summary>
		/// Occurs when <see cref="CurrentCulture"/> changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Gets or sets the culture of the user interface texts.
		/// </summary>
		public CultureInfo CurrentCulture
		{
			get { return m_culture; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (Equals(m_culture, value))
					return;
				m_culture = value;
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
					handler(this, new PropertyChangedEventArgs("CurrentCulture"));
			}
		}

		/// <summary>
		/// Registers the resource dictionary at <paramref name="uri"/> (merged into the application resources when it
		/// exists) together with the resource manager that localizes its properties.
		/// </summary>
		/// <param name="uri">Pack URI of a XAML resource dictionary.</param>
		/// <param name="resources">Resource manager of the texts.</param>
		public void RegisterUri(Uri uri, ResourceManager resources)
		{
			if (uri == null)
				throw new ArgumentNullException("uri");
			if (resources == null)
				throw new ArgumentNullException("resources");
			if (!m_uris.Add(uri))
				return;
			m_resources.Add(resources);

			if (Application.Current != null)
			{
				try
				{
					Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = uri });
				}
				catch (IOException)
				{
					// No dictionary at this address: only the texts are used.
				}
			}
		}

		/// <summary>
		/// Gets whether any resource manager is registered.
		/// </summary>
		internal bool HasResources
		{
			get { return m_resources.Count > 0; }
		}

		/// <summary>
		/// Gets the localized text of a property (<paramref name="suffix"/> null: its name, ".Description": its description),
		/// searching the keys of <paramref name="type"/> and its base types; null if there is none.
		/// </summary>
		internal string GetPropertyText(Type type, string propertyName, string suffix)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				string text = GetString(t.Name + "." + propertyName + suffix);
				if (text != null)
					return text;
			}
			return null;
		}

		private string GetString(string key)
		{
			foreach (ResourceManager resources in m_resources)
			{
				try
				{
					string text = resources.GetString(key, m_culture);
					if (text != null)
						return text;
				}
				catch (MissingManifestResourceException)
				{
				}
			}
			return null;
		}
	}
}
