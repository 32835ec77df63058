/*
 * Registers the editor's dependency properties with metadata that marks them as plain or
 * inherited. Plain properties report changes straight to the undo manager. Inherited ones get a
 * companion read-only flag instead.
 */
using System;
using System.Windows;
using LorroRex.Wpf;
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo
{
	internal static class WigoDependencyProperty
	{
		public static string GetOverriddenPropertyName(string propertyName)
		{
			// Builds the name of the companion flag; for example, Color becomes ColorOverriden.
			return propertyName + "Overriden";
		}

		public static DependencyProperty Register(string name, Type propertyType, Type ownerType, object defaultValue)
		{
			return DependencyProperty.Register(name, propertyType, ownerType, new WigoPropertyMetadata()
			{
				DefaultValue = defaultValue,
				Flags = WigoPropertyFlags.None,
				PropertyChangedCallback = UndoManager.DependencyPropertyChanged
			});
		}

		/// <summary>
		/// Adds a read-only bool companion that defaults to false. Only the companion reports
		/// changes to the undo manager, because the main metadata sets no callback.
		/// </summary>
		public static DependencyProperty RegisterInherited(string name, Type propertyType, Type ownerType, object defaultValue)
		{
			return DependencyProperty.Register(name, propertyType, ownerType, new WigoPropertyMetadata()
			{
				DefaultValue = defaultValue,
				Flags = WigoPropertyFlags.Inherited,
				OverriddenPropertyKey = DependencyProperty.RegisterReadOnly(GetOverriddenPropertyName(name), typeof(bool), ownerType, new WigoPropertyMetadata() { DefaultValue = false, PropertyChangedCallback = UndoManager.DependencyPropertyChanged })
			});
		}
	}
}
