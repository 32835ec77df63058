using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LorroRex.Wpf.Localization;

namespace LorroRex.Wpf.Controls
{
	/// <summary>
	/// Lists the editable properties of an object.
	/// </summary>
	public static class EditablePropertyInfoProvider
	{
		/// <summary>
		/// Gets the browsable properties of <paramref name="value"/>, as chosen by
		/// <see cref="IPropertyEditorFilterTarget.FilterProperties"/> when the object implements it.
		/// With an <paramref name="editor"/>, only the properties that the registered resources name or describe are
		/// returned (all of them while no resources are registered).
		/// </summary>
		/// <param name="editor">The property editor asking, or null for all properties.</param>
		/// <param name="value">The object; null gives no properties.</param>
		public static IEnumerable<EditablePropertyInfo> GetData(PropertyEditorList editor, object value)
		{
			if (value == null)
				return new EditablePropertyInfo[0];

			IList<PropertyDescriptor> properties = TypeDescriptor.GetProperties(value, new[] { BrowsableAttribute.Yes })
				.Cast<PropertyDescriptor>().ToList();
			IPropertyEditorFilterTarget filter = value as IPropertyEditorFilterTarget;
			if (filter != null)
				properties = filter.FilterProperties(properties);

			LocalizationManager localization = LocalizationManager.Instance;
			if (editor != null && localization.HasResources)
				properties = properties.Where(x => localization.GetPropertyText(value.GetType(), x.Name, null) != null
					|| localization.GetPropertyText(value.GetType(), x.Name, ".Description") != null).ToList();

			return properties.Select(x => new EditablePropertyInfo(new[] { x }, new[] { value })).ToList();
		}
	}
}
