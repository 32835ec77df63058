using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace LorroRex.Serialization
{
	/// <summary>
	/// Writes a graph of <see cref="IXSerializable"/> objects to XML and reads it back.
	/// </summary>
	/// <remarks>
	/// Every value gets an element made by its caller and an attribute <c>Type</c> naming its runtime type
	/// (assembly by simple name, so it resolves again in any version); null gets <c>Null="true"</c>.
	/// Primitives, strings, DateTime and enums are invariant text; <see cref="IXSerializable"/> objects
	/// (classes and structs) hold their named values as child elements. An object met again (equal under
	/// the comparer of <see cref="CreateSerializationBacklogComparer"/>) is written as <c>Ref</c> to the
	/// <c>Id</c> given to its first element; references resolve on read in any order, cycles included.
	/// </remarks>
	public class XSerializer
	{
		private static readonly XName m_typeName = "Type";
		private static readonly XName m_nullName = "Null";
		private static readonly XName m_idName = "Id";
		private static readonly XName m_refName = "Ref";
		private static readonly XName m_rootName = "Root";

		private XElement m_rootElement;

		// writing: representative and element of every object met (or trained), by the backlog comparer
		private Dictionary<object, BacklogEntry> m_backlog;
		private int m_nextId;

		// reading: elements that carry an id, and the objects already made for them
		private Dictionary<string, XElement> m_definitions;
		private Dictionary<string, object> m_objects;

		private readonly Dictionary<Type, string> m_typeNames = new Dictionary<Type, string>();
		private readonly Dictionary<string, Type> m_types = new Dictionary<string, Type>();

		private class BacklogEntry
		{
			public object Value;
			public XElement Element;
			public string Id;
		}

		private class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			bool IEqualityComparer<object>.Equals( object x, object y )
			{
				return ReferenceEquals( x, y );
			}

			int IEqualityComparer<object>.GetHashCode( object obj )
			{
				return RuntimeHelpers.GetHashCode( obj );
			}
		}

		/// <summary>
		/// The element of the root value: the one being written by <see cref="Serialize"/> or read by <see cref="Deserialize"/>.
		/// </summary>
		protected XElement RootElement
		{
			get { return m_rootElement; }
		}

		/// <summary>
		/// Writes <paramref name="root"/> and everything it refers to into a new element.
		/// </summary>
		public XElement Serialize( object root )
		{
			m_rootElement = new XElement( m_rootName );
			m_backlog = new Dictionary<object, BacklogEntry>( CreateSerializationBacklogComparer() );
			m_nextId = 0;
			try
			{
				SerializeValue( m_rootElement, root );
				return m_rootElement;
			}
			finally
			{
				m_backlog = null;
			}
		}

		/// <summary>
		/// Reads back the value that <see cref="Serialize"/> wrote into <paramref name="element"/>.
		/// </summary>
		public object Deserialize( XElement element )
		{
			m_rootElement = element;
			m_definitions = new Dictionary<string, XElement>();
			foreach( XElement e in element.DescendantsAndSelf() )
			{
				XAttribute id = e.Attribute( m_idName );
				if( id != null )
					m_definitions[id.Value] = e;
			}
			m_objects = new Dictionary<string, object>();
			try
			{
				return DeserializeValue( element );
			}
			finally
			{
				m_definitions = null;
				m_objects = null;
			}
		}

		/// <summary>
		/// Returns the comparer that decides when two values are the same object, written once and referenced
		/// afterwards. The default compares references.
		/// </summary>
		protected virtual IEqualityComparer<object> CreateSerializationBacklogComparer()
		{
			return ReferenceComparer.Instance;
		}

		/// <summary>
		/// Makes <paramref name="value"/> the one written for every value equal to it under the backlog comparer,
		/// wherever the first of them is met; it is not written by this call. Only valid while serializing.
		/// </summary>
		protected void TrainSerializationBacklog( object value )
		{
			if( m_backlog == null )
				throw new InvalidOperationException( "The backlog can only be trained while serializing." );

			if( value != null && !m_backlog.ContainsKey( value ) )
				m_backlog.Add( value, new BacklogEntry { Value = value } );
		}

		/// <summary>
		/// Writes <paramref name="value"/> into <paramref name="element"/>, which the caller made
		/// (<see cref="RootElement"/> for the root, a child of the owner's element for every other value).
		/// </summary>
		protected virtual void SerializeValue( XElement element, object value )
		{
			if( value == null )
			{
				element.SetAttributeValue( m_nullName, "true" );
				return;
			}

			if( !value.GetType().IsValueType && !( value is string ) )
			{
				BacklogEntry entry;
				if( !m_backlog.TryGetValue( value, out entry ) )
				{
					entry = new BacklogEntry { Value = value };
					m_backlog.Add( value, entry );
				}
				else if( entry.Element != null )
				{
					if( entry.Id == null )
					{
						entry.Id = ( m_nextId++ ).ToString( CultureInfo.InvariantCulture );
						entry.Element.SetAttributeValue( m_idName, entry.Id );
					}
					element.SetAttributeValue( m_refName, entry.Id );
					return;
				}
				entry.Element = element;
				value = entry.Value;
			}

			Type type = value.GetType();
			element.SetAttributeValue( m_typeName, GetTypeName( type ) );

			IXSerializable serializable = value as IXSerializable;
			if( serializable != null )
			{
				serializable.XWrite( new XSerializationInfo( this, element ) );
			}
			else if( type.IsEnum )
			{
				element.Value = value.ToString();
			}
			else
			{
				string text = FormatPrimitive( value );
				if( text.Length > 0 && text.Trim().Length == 0 )
					element.SetAttributeValue( XNamespace.Xml + "space", "preserve" );
				element.Value = text;
			}
		}

		/// <summary>
		/// Reads the value that <see cref="SerializeValue"/> wrote into <paramref name="element"/>.
		/// </summary>
		protected virtual object DeserializeValue( XElement element )
		{
			if( (string)element.Attribute( m_nullName ) == "true" )
				return null;

			XAttribute reference = element.Attribute( m_refName );
			if( reference != null )
			{
				object target;
				if( m_objects.TryGetValue( reference.Value, out target ) )
					return target;

				XElement definition;
				if( !m_definitions.TryGetValue( reference.Value, out definition ) )
					throw new SerializationException( string.Format( "Reference '{0}' has no element with that Id.", reference.Value ) );
				return DeserializeValue( definition );
			}

			string id = (string)element.Attribute( m_idName );
			object value;
			if( id != null && m_objects.TryGetValue( id, out value ) )
				return value;

			XAttribute typeName = element.Attribute( m_typeName );
			if( typeName == null )
				throw new SerializationException( string.Format( "Element '{0}' names no type.", element.Name ) );

			Type type = ResolveType( typeName.Value );
			if( typeof( IXSerializable ).IsAssignableFrom( type ) )
			{
				value = Activator.CreateInstance( type, true );
				if( id != null )
					m_objects.Add( id, value );
				( (IXSerializable)value ).XRead( new XSerializationInfo( this, element ) );
				return value;
			}
			if( type.IsEnum )
				return Enum.Parse( type, element.Value );

			return ParsePrimitive( element.Value, type );
		}

		internal void WriteValue( XElement element, object value )
		{
			SerializeValue( element, value );
		}

		internal object ReadValue( XElement element )
		{
			return DeserializeValue( element );
		}

		private static string FormatPrimitive( object value )
		{
			switch( Type.GetTypeCode( value.GetType() ) )
			{
				case TypeCode.String:
					return (string)value;
				case TypeCode.Boolean:
					return XmlConvert.ToString( (bool)value );
				case TypeCode.Double:
					return XmlConvert.ToString( (double)value );
				case TypeCode.Single:
					return XmlConvert.ToString( (float)value );
				case TypeCode.DateTime:
					return XmlConvert.ToString( (DateTime)value, XmlDateTimeSerializationMode.RoundtripKind );
				case TypeCode.Object:
				case TypeCode.DBNull:
					throw new SerializationException( string.Format( "Type '{0}' cannot be serialized: it is not IXSerializable.", value.GetType() ) );
				default:
					return Convert.ToString( value, CultureInfo.InvariantCulture );
			}
		}

		private static object ParsePrimitive( string text, Type type )
		{
			switch( Type.GetTypeCode( type ) )
			{
				case TypeCode.String:
					return text;
				case TypeCode.Boolean:
					return XmlConvert.ToBoolean( text );
				case TypeCode.Double:
					return XmlConvert.ToDouble( text );
				case TypeCode.Single:
					return XmlConvert.ToSingle( text );
				case TypeCode.DateTime:
					return XmlConvert.ToDateTime( text, XmlDateTimeSerializationMode.RoundtripKind );
				case TypeCode.Object:
				case TypeCode.DBNull:
					throw new SerializationException( string.Format( "Type '{0}' cannot be deserialized: it is not IXSerializable.", type ) );
				default:
					return Convert.ChangeType( text, type, CultureInfo.InvariantCulture );
			}
		}

		/// <summary>
		/// Names a type by full name and assembly simple name (none for the core library), generic arguments
		/// in brackets, so that <see cref="ResolveType"/> finds it in whatever version is loaded.
		/// </summary>
		private string GetTypeName( Type type )
		{
			string name;
			if( m_typeNames.TryGetValue( type, out name ) )
				return name;

			if( type.IsGenericType )
				name = type.GetGenericTypeDefinition().FullName + "[" +
					string.Join( ",", type.GetGenericArguments().Select( a => "[" + GetTypeName( a ) + "]" ) ) + "]";
			else
				name = type.FullName;
			if( type.Assembly != typeof( object ).Assembly )
				name += ", " + type.Assembly.GetName().Name;

			m_typeNames.Add( type, name );
			return name;
		}

		private Type ResolveType( string name )
		{
			Type type;
			if( !m_types.TryGetValue( name, out type ) )
			{
				type = Type.GetType( name, FindAssembly, FindType, true );
				m_types.Add( name, type );
			}
			return type;
		}

		private static Assembly FindAssembly( AssemblyName name )
		{
			foreach( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
				if( string.Equals( assembly.GetName().Name, name.Name, StringComparison.OrdinalIgnoreCase ) )
					return assembly;
			return Assembly.Load( name );
		}

		private static Type FindType( Assembly assembly, string name, bool ignoreCase )
		{
			if( assembly != null )
				return assembly.GetType( name, false, ignoreCase );

			Type type = typeof( object ).Assembly.GetType( name, false, ignoreCase );
			if( type != null )
				return type;
			foreach( Assembly loaded in AppDomain.CurrentDomain.GetAssemblies() )
			{
				type = loaded.GetType( name, false, ignoreCase );
				if( type != null )
					return type;
			}
			return null;
		}
	}
}
