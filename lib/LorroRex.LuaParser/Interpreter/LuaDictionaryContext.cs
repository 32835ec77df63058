using System.Collections;
using System.Collections.Generic;

namespace LorroRex.LuaParser.Interpreter
{
	/// <summary>
	/// A plain Lua table, also used as a scope: missing keys are looked up in the parent context.
	/// Fields enumerate in insertion order.
	/// </summary>
	public class LuaDictionaryContext : ILuaContext
	{
		private readonly Dictionary<object, object> m_dictionary = new Dictionary<object, object>();
		/// <summary>
		/// Insertion order is kept in a separate list because Dictionary does not define its order.
		/// Both collections are always changed together.
		/// </summary>
		private readonly List<object> m_keys = new List<object>();

		/// <summary>
		/// Gets the enclosing context that is asked for missing keys (null for a table).
		/// </summary>
		public ILuaContext Parent { get; private set; }

		/// <summary>
		/// Gets the fields stored in this context itself.
		/// </summary>
		public IReadOnlyDictionary<object, object> Dictionary
		{
			get { return m_dictionary; }
		}

		/// <summary>
		/// Creates a context with the given parent scope (may be null); <paramref name="global"/> is not kept.
		/// </summary>
		public LuaDictionaryContext(ILuaContext parent, ILuaContext global)
		{
			Parent = parent;
		}

		/// <summary>
		/// Returns whether this context itself holds <paramref name="key"/>.
		/// </summary>
		public bool ContainsKey(object key)
		{
			// A null key is never stored, so it is never contained.
			return key != null && m_dictionary.ContainsKey(NormalizeKey(key));
		}

		/// <inheritdoc/>
		public virtual object GetValue(object key)
		{
			object value;
			if (key != null && m_dictionary.TryGetValue(NormalizeKey(key), out value))
				return value;
			return Parent != null ? Parent.GetValue(key) : null;
		}

		/// <inheritdoc/>
		public virtual void SetValue(object key, object value)
		{
			if (key == null)
				throw new System.ArgumentNullException("key", "table index is nil");
			key = NormalizeKey(key);
			// Assigning nil removes the field, as Lua tables hold no nil values. A later lookup
			// then falls through to the parent again.
			if (value == null)
			{
				if (m_dictionary.Remove(key))
					m_keys.Remove(key);
			}
			else
			{
				if (!m_dictionary.ContainsKey(key))
					m_keys.Add(key);
				m_dictionary[key] = value;
			}
		}

		/// <summary>
		/// Stores a local variable of a scope: a nil value is kept, so that it hides the parent's field.
		/// </summary>
		internal void SetLocal(string name, object value)
		{
			if (!m_dictionary.ContainsKey(name))
				m_keys.Add(name);
			m_dictionary[name] = value;
		}

		/// <summary>
		/// Converts numeric keys to double, as Lua has one number type.
		/// </summary>
		public static object NormalizeKey(object key)
		{
			if (key is int || key is long || key is float || key is short || key is byte || key is decimal)
				return System.Convert.ToDouble(key, System.Globalization.CultureInfo.InvariantCulture);
			return key;
		}

		/// <inheritdoc/>
		public IEnumerator<LuaField> GetEnumerator()
		{
			// The keys are copied first so that the table may change during enumeration. Keys
			// removed in the meantime are skipped.
			foreach (object key in m_keys.ToArray())
			{
				object value;
				if (m_dictionary.TryGetValue(key, out value))
					yield return new LuaField(key, value);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
