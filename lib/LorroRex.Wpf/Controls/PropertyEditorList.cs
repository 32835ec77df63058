using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LorroRex.Wpf.Controls
{
	/// <summary>
	/// A property grid: lists the properties that the selected objects have in common (name and a
	/// <see cref="ValueEditor"/> for each) and writes edits to all of them, undoably.
	/// Its template is given by the program; the style in Themes/Generic.xaml gives only its background and focus.
	/// </summary>
	public class PropertyEditorList : Control
	{
		/// <summary>
		/// Identifies the <see cref="SelectedObjects"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedObjectsProperty = DependencyProperty.Register("SelectedObjects",
			typeof(IEnumerable), typeof(PropertyEditorList), new PropertyMetadata(null, OnSelectionChanged));

		/// <summary>
		/// Identifies the <see cref="SelectedObject"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register("SelectedObject",
			typeof(object), typeof(PropertyEditorList), new PropertyMetadata(null, OnSelectionChanged));

		private static readonly DependencyPropertyKey PropertiesPropertyKey = DependencyProperty.RegisterReadOnly("Properties",
			typeof(ReadOnlyCollection<EditablePropertyInfo>), typeof(PropertyEditorList),
			new PropertyMetadata(new ReadOnlyCollection<EditablePropertyInfo>(new EditablePropertyInfo[0])));

		/// <summary>
		/// Identifies the <see cref="Properties"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PropertiesProperty = PropertiesPropertyKey.DependencyProperty;

		static PropertyEditorList()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyEditorList), new FrameworkPropertyMetadata(typeof(PropertyEditorList)));
		}

		/// <summary>
		/// Creates an empty property grid.
		/// </summary>
		public PropertyEditorList()
		{
			Loaded += delegate { Attach(true); };
			Unloaded += delegate { Attach(false); };
		}

		/// <summary>
		/// Gets or sets the edited objects; when null, <see cref="SelectedObject"/> is edited.
		/// </summary>
		public IEnumerable SelectedObjects
		{
			get { return (IEnumerable)GetValue(SelectedObjectsProperty); }
			set { SetValue(SelectedObjectsProperty, value); }
		}

		/// <summary>
		/// Gets or sets a single edited object (used while <see cref="SelectedObjects"/> is null).
		/// </summary>
		public object SelectedObject
		{
			get { return GetValue(SelectedObjectProperty); }
			set { SetValue(SelectedObjectProperty, value); }
		}

		/// <summary>
		/// Gets the listed properties.
		/// </summary>
		public ReadOnlyCollection<EditablePropertyInfo> Properties
		{
			get { return (ReadOnlyCollection<EditablePropertyInfo>)GetValue(PropertiesProperty); }
		}

		private static void OnSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((PropertyEditorList)d).Refresh();
		}

		private void Refresh()
		{
			Attach(false);

			object[] objects;
			if (SelectedObjects != null)
				objects = SelectedObjects.Cast<object>().Where(x => x != null).ToArray();
			else if (SelectedObject != null)
				objects = new[] { SelectedObject };
			else
				objects = new object[0];

			List<EditablePropertyInfo> rows = new List<EditablePropertyInfo>();
			if (objects.Length > 0)
			{
				// The properties of the first object that every other object has too, those of base classes first.
				List<List<EditablePropertyInfo>> perObject = objects.Select(x => EditablePropertyInfoProvider.GetData(this, x).ToList()).ToList();
				foreach (EditablePropertyInfo first in perObject[0].OrderBy(x => Depth(x.Property.ComponentType)))
				{
					List<EditablePropertyInfo> same = new List<EditablePropertyInfo> { first };
					foreach (List<EditablePropertyInfo> other in perObject.Skip(1))
					{
						EditablePropertyInfo match = other.FirstOrDefault(x => x.Property.Name == first.Property.Name);
						if (match == null)
							break;
						same.Add(match);
					}
					if (same.Count == objects.Length)
					{
						EditablePropertyInfo row = same.Count == 1 ? first : EditablePropertyInfo.Merge(same);
						if (row != null)
							rows.Add(row);
					}
				}
			}
			SetValue(PropertiesPropertyKey, rows.AsReadOnly());

			if (IsLoaded)
				Attach(true);
		}

		private static int Depth(Type type)
		{
			int depth = 0;
			for (; type != null; type = type.BaseType)
				depth++;
			return depth;
		}

		private void Attach(bool attached)
		{
			foreach (EditablePropertyInfo row in Properties)
				row.SetAttached(attached);
		}
	}
}
