using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace LorroRex.Serialization
{
	/// <summary>
	/// The named values of one <see cref="IXSerializable"/> object: each value is a child element of the object's
	/// element, written and read by the owning <see cref="XSerializer"/>.
	/// </summary>
	public class XSerializationInfo
	{
		private static readonly XName m_itemName = "Item";

		private readonly XSerializer m_serializer;
		private readonly XElement m_element;

		internal XSerializationInfo( XSerializer serializer, XElement element )
		{
			m_serializer = serializer;
			m_element = element;
		}

		/// <summary>
		/// Adds a value under <paramref name="name"/> (a valid XML name). The value's runtime type is kept,
		/// so it may be read back as <typeparamref name="T"/> or any type it is assignable to.
		/// </summary>
		public void AddValue<T>( string name, T value )
		{
			XElement element = new XElement( name );
			m_element.Add( element );
			m_serializer.WriteValue( element, value );
		}

		/// <summary>
		/// Adds the items of a sequence under <paramref name="name"/>; read them back with <see cref="GetValues"/>.
		/// </summary>
		public void AddValues( string name, IEnumerable values )
		{
			XElement element = new XElement( name );
			m_element.Add( element );
			if( values == null )
				return;

			foreach( object value in values )
			{
				XElement item = new XElement( m_itemName );
				element.Add( item );
				m_serializer.WriteValue( item, value );
			}
		}

		/// <summary>
		/// Tells whether a value or sequence was added under <paramref name="name"/>.
		/// </summary>
		public bool ContainsValue( string name )
		{
			return m_element.Element( name ) != null;
		}

		/// <summary>
		/// Reads the value added under <paramref name="name"/>.
		/// </summary>
		/// <exception cref="SerializationException">No value was added under that name.</exception>
		public T GetValue<T>( string name )
		{
			XElement element = m_element.Element( name );
			if( element == null )
				throw new SerializationException( string.Format( "The value '{0}' is missing in element '{1}'.", name, m_element.Name ) );

			return Cast<T>( m_serializer.ReadValue( element ) );
		}

		/// <summary>
		/// Reads the value added under <paramref name="name"/>, or returns <paramref name="defaultValue"/> when there is none.
		/// </summary>
		public T GetValue<T>( string name, T defaultValue )
		{
			XElement element = m_element.Element( name );
			if( element == null )
				return defaultValue;

			return Cast<T>( m_serializer.ReadValue( element ) );
		}

		/// <summary>
		/// Reads the items of the sequence added under <paramref name="name"/>, in their order.
		/// </summary>
		/// <exception cref="SerializationException">No sequence was added under that name.</exception>
		public IEnumerable GetValues( string name )
		{
			XElement element = m_element.Element( name );
			if( element == null )
				throw new SerializationException( string.Format( "The values '{0}' are missing in element '{1}'.", name, m_element.Name ) );

			List<object> values = new List<object>();
			foreach( XElement item in element.Elements( m_itemName ) )
				values.Add( m_serializer.ReadValue( item ) );
			return values;
		}

		private static T Cast<T>( object value )
		{
			return value == null ? default( T ) : (T)value;
		}
	}
}
