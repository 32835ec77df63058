/*
 * Round-trips objects through XSerializer's XML. IXSerializable classes write named values with
 * AddValue and AddValues, and read them back with GetValue and GetValues in any order. RoundTrip
 * turns the XML into text and reads it with a fresh serializer, so only what the text holds comes
 * back. ByNameSerializer swaps the backlog comparer and trains it before the root is written.
 * Cloner keeps Version objects in its own list and writes only their index, so the same instance
 * must also deserialize.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using LorroRex.Serialization;
using LorroRex.Urwigo.Wherigo;
using Xunit;

namespace Urwigo.Tests
{
	/// <summary>
	/// Save/Open of a .urwigo project and the copy of diagram actions go through XSerializer: values of every kind,
	/// shared objects and cycles, the trained backlog of WigoXSerializer and the overrides of WigoActionCloner.
	/// </summary>
	public class XSerializerTests
	{
		private class Node : IXSerializable
		{
			public string Name;
			public Node Other;
			public List<Node> Links = new List<Node>();

			public virtual void XWrite( XSerializationInfo info )
			{
				info.AddValue( "Name", Name );
				info.AddValue( "Other", Other );
				info.AddValues( "Links", Links );
			}

			// reads in another order than written: references come before their definitions
			public virtual void XRead( XSerializationInfo info )
			{
				Links.AddRange( info.GetValues( "Links" ).Cast<Node>() );
				Other = info.GetValue<Node>( "Other" );
				Name = info.GetValue<string>( "Name" );
			}
		}

		/// <summary>
		/// Only its generic type, whose argument is a LorroRex.Serialization type, has to survive
		/// the round trip.
		/// </summary>
		private class Tagged<T> : Node
		{
		}

		private class Zone : IXSerializable
		{
			public WigoCoordinate Origin;
			public WigoCoordinate? Center;
			public WigoCoordinate? Start;
			public List<WigoCoordinate> Points = new List<WigoCoordinate>();

			public void XWrite( XSerializationInfo info )
			{
				info.AddValue( "Origin", Origin );
				info.AddValue( "Center", Center );
				info.AddValue( "Start", Start );
				info.AddValues( "Points", Points );
			}

			public void XRead( XSerializationInfo info )
			{
				Origin = info.GetValue<WigoCoordinate>( "Origin" );
				Center = info.GetValue<WigoCoordinate?>( "Center" );
				// Start is written as null and is expected back as null, so the default (1, 1)
				// applies only when nothing is stored under the key.
				Start = info.GetValue<WigoCoordinate?>( "Start", new WigoCoordinate( 1, 1 ) );
				Points.AddRange( info.GetValues( "Points" ).Cast<WigoCoordinate>() );
			}
		}

		private class Bag : IXSerializable
		{
			public Dictionary<string, object> Values = new Dictionary<string, object>();
			public int Count;
			public string Text;
			public WigoCoordinate? Where;
			public Exception Missing;

			/// <summary>
			/// Only Names and the dictionary values are written. Count, Text and Where never are,
			/// so XRead gets their defaults unless a dictionary key uses one of those names.
			/// </summary>
			public void XWrite( XSerializationInfo info )
			{
				info.AddValues( "Names", Values.Keys );
				foreach( KeyValuePair<string, object> pair in Values )
					info.AddValue<object>( pair.Key, pair.Value );
			}

			public void XRead( XSerializationInfo info )
			{
				foreach( string name in info.GetValues( "Names" ) )
					Values[name] = info.GetValue<object>( name );
				Count = info.GetValue( "Count", 5 );
				Text = info.GetValue<string>( "Text", null );
				Where = info.GetValue<WigoCoordinate?>( "Where", new WigoCoordinate( 1, 2 ) );
				// GetValue without a default throws when the key is absent, and the exception is
				// kept so the test can check its type.
				Missing = Record.Exception( () => info.GetValue<int>( "Count" ) );
			}
		}

		private class ByNameSerializer : XSerializer
		{
			private class NameComparer : IEqualityComparer<object>
			{
				bool IEqualityComparer<object>.Equals( object x, object y )
				{
					// Two Nodes with the same Name count as one object in the serialization
					// backlog, and all other values compare by reference.
					return x is Node && y is Node ? ( (Node)x ).Name == ( (Node)y ).Name : ReferenceEquals( x, y );
				}

				int IEqualityComparer<object>.GetHashCode( object obj )
				{
					return obj is Node ? ( (Node)obj ).Name.GetHashCode() : obj.GetHashCode();
				}
			}

			public Node Trained;

			protected override IEqualityComparer<object> CreateSerializationBacklogComparer()
			{
				return new NameComparer();
			}

			protected override void SerializeValue( XElement element, object value )
			{
				// Puts the trained node into the backlog before the root value is written. The
				// first node equal to it is then written with the trained node's content, and
				// later equals refer back to it.
				if( element == RootElement )
					TrainSerializationBacklog( Trained );
				base.SerializeValue( element, value );
			}
		}

		private class Cloner : XSerializer
		{
			/// <summary>
			/// Namespaced attribute that marks an element as an index into m_objects.
			/// </summary>
			private static readonly XName m_index = (XNamespace)"Cloner" + "index";
			/// <summary>
			/// Per-instance store: indexes are positions in this list, so the Cloner that
			/// serialized must do the deserializing.
			/// </summary>
			private List<Version> m_objects = new List<Version>();

			protected override void SerializeValue( XElement element, object value )
			{
				if( value is Version )
				{
					// The index is the list position before Add, for example 0 for the first
					// Version.
					element.Add( new XAttribute( m_index, m_objects.Count ) );
					m_objects.Add( (Version)value );
				}
				else
					base.SerializeValue( element, value );
			}

			protected override object DeserializeValue( XElement element )
			{
				XAttribute attribute = element.Attribute( m_index );
				// Elements without the index attribute go to the base deserializer.
				return attribute != null ? m_objects[int.Parse( attribute.Value )] : base.DeserializeValue( element );
			}
		}

		private static object RoundTrip( object value, XSerializer serializer = null )
		{
			// Writing with a subclass but reading with a plain XSerializer means the XML text
			// alone must carry everything.
			string text = ( serializer ?? new XSerializer() ).Serialize( value ).ToString();
			return new XSerializer().Deserialize( XElement.Parse( text ) );
		}

		[Fact]
		public void ValuesKeepTypeAndTextIsInvariant()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo( "de-DE" );
			try
			{
				Bag bag = new Bag();
				bag.Values["s"] = "a < b";
				bag.Values["blank"] = "  ";
				bag.Values["empty"] = "";
				bag.Values["null"] = null;
				// 0.1 + 0.2 is 0.30000000000000004 and must come back exactly, without de-DE's
				// comma reaching the text.
				bag.Values["d"] = 0.1 + 0.2;
				bag.Values["b"] = true;
				bag.Values["i"] = 42;
				// 1.10m equals 1.1m under Equals, so the decimal type is checked separately below.
				bag.Values["m"] = 1.10m;
				bag.Values["t"] = new DateTime( 2026, 12, 10, 14, 5, 6, 789, DateTimeKind.Utc );
				bag.Values["e"] = DayOfWeek.Friday;
				bag.Values["flags"] = AttributeTargets.Class | AttributeTargets.Method;

				Bag read = (Bag)RoundTrip( bag );
				// The dictionary comparison also tells "" from null and checks the blank string's
				// spaces and the < in "a < b".
				Assert.Equal( bag.Values, read.Values );
				Assert.Equal( typeof( decimal ), read.Values["m"].GetType() );
				Assert.Equal( DateTimeKind.Utc, ( (DateTime)read.Values["t"] ).Kind );
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void CoordinatesNullableCoordinatesAndListsRoundTrip()
		{
			Zone zone = new Zone { Origin = new WigoCoordinate( -33.8688197, 151.2092955 ), Center = new WigoCoordinate( 49.1951, -16.6068 ) };
			zone.Points.Add( new WigoCoordinate( 0.1, 0.2 ) );
			zone.Points.Add( new WigoCoordinate( -90, 180 ) );

			Zone read = (Zone)RoundTrip( zone );
			Assert.Equal( zone.Origin, read.Origin );
			Assert.Equal( zone.Center, read.Center );
			Assert.Null( read.Start );
			Assert.Equal( zone.Points, read.Points );
		}

		[Fact]
		public void MissingValueGivesDefaultOrThrows()
		{
			Bag read = (Bag)RoundTrip( new Bag() );
			Assert.Equal( 5, read.Count );
			Assert.Null( read.Text );
			Assert.Equal( new WigoCoordinate( 1, 2 ), read.Where );
			Assert.IsType<SerializationException>( read.Missing );
		}

		[Fact]
		public void SharedObjectsAndCyclesStayShared()
		{
			Node shared = new Node { Name = "shared" };
			// Together with root.Other, root.Links and the Tagged link, shared is reached four
			// times, once through itself.
			shared.Other = shared;
			Node root = new Node { Name = "root", Other = shared };
			root.Links.Add( new Tagged<XSerializationInfo> { Name = "b", Other = shared } );
			root.Links.Add( shared );

			Node read = (Node)RoundTrip( root );
			Node readShared = read.Other;
			Assert.Equal( "shared", readShared.Name );
			Assert.Same( readShared, readShared.Other );
			Assert.Same( readShared, read.Links[1] );
			Assert.IsType<Tagged<XSerializationInfo>>( read.Links[0] );
			Assert.Same( readShared, read.Links[0].Other );
		}

		[Fact]
		public void TrainedObjectIsWrittenForItsEqualsWhereverMetFirst()
		{
			// Links[0] is a different node with trained's Name and no links. Because trained is in
			// the backlog first, both entries come back as one node that holds the point link.
			Node trained = new Node { Name = "zone" };
			trained.Links.Add( new Node { Name = "point" } );
			Node root = new Node { Name = "root" };
			root.Links.Add( new Node { Name = "zone" } );
			root.Links.Add( trained );

			Node read = (Node)RoundTrip( root, new ByNameSerializer { Trained = trained } );
			Assert.Same( read.Links[0], read.Links[1] );
			Assert.Equal( "point", read.Links[0].Links.Single().Name );
		}

		[Fact]
		public void OverridesSeeTheCallersElement()
		{
			Version version = new Version( 1, 2 );
			Bag bag = new Bag();
			bag.Values["v"] = version;
			bag.Values["n"] = new Node { Name = "n" };

			// One Cloner does both steps, so its Version list is still filled when the index is
			// read back. The Version returns as the same instance, while the Node goes through the
			// base serializer and comes back as a new object.
			Cloner cloner = new Cloner();
			Bag clone = (Bag)cloner.Deserialize( cloner.Serialize( bag ) );
			Assert.NotSame( bag, clone );
			Assert.Same( version, clone.Values["v"] );
			Assert.Equal( "n", ( (Node)clone.Values["n"] ).Name );
		}
	}
}
