using System.Collections.Generic;
using System.ComponentModel;

namespace LorroRex.Wpf.Controls
{
	/// <summary>
	/// An object that chooses which of its properties the property editor shows.
	/// </summary>
	public interface IPropertyEditorFilterTarget
	{
		/// <summary>
		/// Returns the properties to show, chosen from <paramref name="properties"/>.
		/// </summary>
		/// <param name="properties">The object's browsable properties.</param>
		IList<PropertyDescriptor> FilterProperties(IList<PropertyDescriptor> properties);
	}
}
