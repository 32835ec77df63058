/*
 * Checks WigoDistance in two ways: its Lua text, written under a comma-decimal culture and run
 * through MoonSharp, and its round trip through XSerializer as a plain field and as a nullable
 * one.
 */
using System.Globalization;
using System.Threading;
using LorroRex.Serialization;
using LorroRex.Urwigo.Wherigo;
using MoonSharp.Interpreter;
using Xunit;

namespace Urwigo.Tests
{
	/// <summary>
	/// A zone's distance and proximity ranges are exported as Distance(value, "unit") and saved as WigoDistance?.
	/// </summary>
	public class WigoDistanceTests
	{
		/// <summary>
		/// XWrite and XRead use the same keys, and a Distance left null must read back as null
		/// rather than as a default distance.
		/// </summary>
		private class Ranges : IXSerializable
		{
			public WigoDistance? Distance;
			public WigoDistance Proximity;

			public void XWrite( XSerializationInfo info )
			{
				info.AddValue( "Distance", Distance );
				info.AddValue( "Proximity", Proximity );
			}

			public void XRead( XSerializationInfo info )
			{
				Distance = info.GetValue<WigoDistance?>( "Distance" );
				Proximity = info.GetValue<WigoDistance>( "Proximity" );
			}
		}

		[Fact]
		public void LuaTextCallsDistanceWithLowerCaseUnit()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// cs-CZ writes 1.5 as 1,5; the value must still be written with a dot, or the Lua call
			// would get three arguments.
			Thread.CurrentThread.CurrentCulture = new CultureInfo( "cs-CZ" );
			try
			{
				string lua = new WigoDistance( 1.5, WigoDistanceUnit.NauticalMiles ).GetLuaExpression().ToString();
				Assert.Equal( "Distance(1.5, \"nauticalmiles\")", lua );

				Script script = new Script();
				// Defines Distance in the script so the written call can run and return its
				// arguments in a table.
				script.DoString( "function Distance(v, u) return { value = v, unit = u } end" );
				Table result = script.DoString( "return " + lua ).Table;
				Assert.Equal( 1.5, result.Get( "value" ).Number );
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void RangesSurviveSaveAndOpen()
		{
			XSerializer serializer = new XSerializer();
			Ranges ranges = new Ranges { Proximity = new WigoDistance( 60, WigoDistanceUnit.Meters ) };
			Ranges read = (Ranges)serializer.Deserialize( serializer.Serialize( ranges ) );
			Assert.Null( read.Distance );
			Assert.Equal( ranges.Proximity, read.Proximity );

			// A negative value in feet must come back equal, with its sign and unit intact.
			ranges.Distance = new WigoDistance( -1, WigoDistanceUnit.Feet );
			read = (Ranges)serializer.Deserialize( serializer.Serialize( ranges ) );
			Assert.Equal( ranges.Distance, read.Distance );
		}
	}
}
