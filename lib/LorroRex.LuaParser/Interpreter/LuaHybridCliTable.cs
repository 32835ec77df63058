using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace LorroRex.LuaParser.Interpreter
{
	/// <summary>
	/// A Lua table backed by the public properties of a CLR object: a key naming a public instance property
	/// reads or writes it (values converted by <see cref="ConvertSetValue"/>); other keys are kept as dynamic fields.
	/// </summary>
	public abstract class LuaHybridCliTable : ILuaContext
	{
		private readonly LuaDictionaryContext m_fields = new LuaDictionaryContext(null, null);

		/// <summary>
		/// Gets or sets the global context of the code that created the object.
		/// </summary>
		public ILuaContext GlobalContext { get; set; }

		/// <inheritdoc/>
		public object GetValue(object key)
		{
			PropertyInfo property = FindProperty(key);
			if (property != null && property.CanRead)
			{
				object value = property.GetValue(this, null);
				// Lua has one number type
				return LuaOperations.IsNumber(value) ? LuaOperations.ToNumber(value) : value;
			}
			return m_fields.GetValue(key);
		}

		/// <inheritdoc/>
		public void SetValue(object key, object value)
		{
			if (!SetValueOverride(key, value))
				throw new InvalidOperationException(string.Format("Field '{0}' of {1} cannot be set", key, GetType().Name));
		}

		/// <summary>
		/// Stores a field: sets the CLR property named <paramref name="name"/> or, when there is none, the dynamic field.
		/// Returns true when the value was stored.
		/// </summary>
		protected virtual bool SetValueOverride(object name, object value)
		{
			PropertyInfo property = FindProperty(name);
			if (property == null)
			{
				m_fields.SetValue(name, value);
				return true;
			}
			if (!property.CanWrite)
				return false;
			property.SetValue(this, ConvertSetValue(property.Name, value, property.PropertyType), null);
			return true;
		}

		/// <summary>
		/// Converts a Lua value for the property <paramref name="propertyName"/> of type <paramref name="targetType"/>:
		/// nil gives the default value, numbers convert to any numeric type, strings to enums by name (ignoring case).
		/// </summary>
		protected virtual object ConvertSetValue(string propertyName, object value, Type targetType)
		{
			Type type = Nullable.GetUnderlyingType(targetType) ?? targetType;
			if (value == null)
				return targetType.IsValueType && type == targetType ? Activator.CreateInstance(targetType) : null;
			if (targetType.IsInstanceOfType(value))
				return value;
			if (type.IsEnum && value is string)
				return Enum.Parse(type, (string)value, true);
			if (type == typeof(string) && value is double)
				return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			if (value is IConvertible && (type.IsPrimitive || type == typeof(decimal)) && !(value is bool) && type != typeof(bool))
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			throw new InvalidCastException(string.Format("Cannot convert {0} to {1} for '{2}'", LuaOperations.TypeName(value), type.Name, propertyName));
		}

		private PropertyInfo FindProperty(object key)
		{
			var name = key as string;
			if (name == null)
				return null;
			PropertyInfo property = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property == null || property.DeclaringType == typeof(LuaHybridCliTable) || property.GetIndexParameters().Length > 0)
				return null;
			return property;
		}

		/// <summary>
		/// Enumerates the dynamic fields (those without a CLR property) in insertion order.
		/// </summary>
		public IEnumerator<LuaField> GetEnumerator()
		{
			return m_fields.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
