using System;
using System.IO;
using System.Linq;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser.Interpreter;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Urwigo.Wherigo.LuaModel;
using Xunit;

namespace Urwigo.Tests
{
	/// <summary>
	/// A Wherigo Builder cartridge is evaluated by CartridgeContext.LoadString into the Builder's object model that
	/// WigoCartridge.ImportWherigoBuilderCartridge and CodeConverter read; errors carry the line of the bad code.
	/// </summary>
	public class BuilderImportTests
	{
		/// <summary>
		/// The cartridge is read from the Data folder of the output directory, so it must be copied
		/// there on build. BrokenCartridgeReportsLine looks for whole lines ending in \n, so the
		/// file must keep \n line ends.
		/// </summary>
		private static readonly string s_text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "BuilderCartridge.lua"));

		private static CartridgeContext Load(string text)
		{
			var context = new CartridgeContext();
			context.LoadString("/carts", text);
			return context;
		}

		private static T Global<T>(CartridgeContext context, string name)
		{
			return (T)context.GetValue(name);
		}

		[Fact]
		public void LoadBuilderCartridge()
		{
			CartridgeContext context = Load(s_text);

			// the objects the import lists, in file order; Player and the constructors are none of them
			Assert.Equal(new[] { "cartTest", "zmediaLogo", "zoneStart", "zcharacterGuide", "zitemKey", "ztaskOpen", "ztimerClock", "zinputDoor" },
				context.Where(f => f.Value is ZObject && !(f.Value is PlayerObject)).Select(f => (string)f.Key).ToArray());
			Assert.IsType<PlayerObject>(context.GetValue("Player"));

			var media = Global<Media>(context, "zmediaLogo");
			MediaResource resource = media.Resources.Select(f => f.Value).Cast<MediaResource>().Single();
			Assert.Equal(new object[] { "logo.jpg", "logo.jpg", "NoResize" }, new object[] { resource.Filename, resource.Path, resource.Directives.Single().Value });

			var cartridge = Global<Cartridge>(context, "cartTest");
			Assert.Equal(new Guid("6c4d1f50-3c57-4e1b-9f1e-1f2b9a0c7e01"), cartridge.Id);
			Assert.Equal(WigoActivityType.Geocache, cartridge.Activity);
			Assert.Equal(new object[] { 50.08, 14.42, "3/30/2011 9:01:02 AM", true, false, media }, new object[] { cartridge.StartingLocation.X, cartridge.StartingLocation.Y, cartridge.UpdateDate, cartridge.UseLogging, cartridge.Complete, cartridge.Media });

			var zone = Global<Zone>(context, "zoneStart");
			Assert.Equal(new object[] { -1.0, WigoDistanceUnit.Feet, 60.0, WigoDistanceUnit.Meters, WigoZoneShowObjects.OnEnter, true },
				new object[] { zone.DistanceRange.Value, zone.DistanceRange.Unit, zone.ProximityRange.Value, zone.ProximityRange.Unit, zone.ShowObjects, zone.Active });
			// Points keep the order of the file. Only Y is compared, and it differs for each
			// point.
			Assert.Equal(new[] { 14.4201, 14.4205, 14.4206 }, zone.Points.Select(f => ((LorroRex.Urwigo.Wherigo.LuaModel.ZonePoint)f.Value).Y).ToArray());
			Assert.Empty(zone.Commands);

			var character = Global<Character>(context, "zcharacterGuide");
			Assert.Equal(new object[] { WigoCharacterGender.Female, zone, 50.08, "NPC" }, new object[] { character.Gender, character.Container, character.ObjectLocation.X, character.GetValue("Type") });

			var item = Global<Item>(context, "zitemKey");
			// An item whose container is the player has no location of its own.
			Assert.IsType<PlayerObject>(item.Container);
			Assert.Null(item.ObjectLocation);
			Assert.Same(media, item.Icon);
			LuaField give = item.Commands.Single();
			var command = (Command)give.Value;
			Assert.Equal(new object[] { "Give", "Give", true, true, false, "Nobody here", "1a2b3c4d-0000-4000-8000-000000000002" },
				new object[] { give.Key, command.Text, command.CmdWith, command.Enabled, command.WorksWithAll, command.EmptyTargetListText, command.WorksWithListIds.Single().Value });
			// The handler is looked up by "On" plus the command key, and target is its parameter
			// at index 1.
			Assert.Equal("target", ((LuaFunction)item.GetValue("On" + give.Key)).Parameters[1].Name);

			Assert.Equal(WigoTaskCorrectness.None, Global<LorroRex.Urwigo.Wherigo.LuaModel.Task>(context, "ztaskOpen").CorrectState);
			var timer = Global<LorroRex.Urwigo.Wherigo.LuaModel.Timer>(context, "ztimerClock");
			Assert.Equal(new object[] { 60.0, WigoTimerType.Countdown }, new object[] { timer.Duration, timer.Type });
			var input = Global<Input>(context, "zinputDoor");
			Assert.Equal(new object[] { WigoInputType.MultipleChoice, "What now?", "Open", "Leave" },
				new object[] { input.InputType, input.Text }.Concat(input.Choices.Select(f => f.Value)).ToArray());

			// buildervar declares the cartridge variables, whose values are globals
			LuaField score = context.BuilderVar.Single();
			var variable = (Variable)score.Value;
			Assert.Equal(new object[] { "Score", "Score", WigoVariableType.Number, "Points", 5.0 },
				new object[] { score.Key, variable.Name, variable.Type, variable.Description, context.GetValue(score.Key) });

			// the handler keeps its parsed statements; the message box callback is found by static evaluation
			LuaStatement[] onEnter = ((LuaFunction)zone.OnEnter).Statements.ToArray();
			// The leading comment is kept as a statement, so the MessageBox call sits at index 2
			// and the timer start at index 3.
			Assert.Equal(4, onEnter.Length);
			Assert.IsAssignableFrom<LuaComment>(onEnter[0]);
			var messageBox = (LuaFunctionCallExpression)((LuaExpressionStatement)onEnter[2]).Expression;
			Assert.Equal("Wherigo.MessageBox", messageBox.Expression.ToString());
			LuaFieldObject callback = ((LuaTableConstructorExpression)messageBox.Args[0]).Fields.Single(f => ((LuaName)f.Key).Name == "Callback");
			// Static evaluation resolves the Callback value to the stored function without running
			// the handler.
			var callbackFunction = (LuaFunction)callback.Value.Eval(LuaEvalOptions.Static, context);
			Assert.IsType<LuaIfStatement>(callbackFunction.Statements[0]);
			var start = (LuaFunctionCallExpression)((LuaExpressionStatement)onEnter[3]).Expression;
			Assert.Equal(new[] { "ztimerClock", "Start" }, new[] { start.Expression.ToString(), start.Method.Name });
		}

		[Theory]
		[InlineData("zoneStart.Active=true", "zoneStart.Active=", 2)]        // syntax error: seen at the next token
		[InlineData("zitemKey.Locked = false", "zitemKey.Locked = \"no\"", 1)] // a string for a boolean
		[InlineData("buildervar.Score = {}", "buildervar.Score = {1}", 1)]   // BuilderVar takes only empty tables
		[InlineData("ztaskOpen = Wherigo.ZTask(cartTest)", "ztaskOpen = Wherigo.ZTsak(cartTest)", 1)] // call of nil
		public void BrokenCartridgeReportsLine(string line, string broken, int linesAfter)
		{
			// The newlines before the line's start number one less than its 1-based line. With 9
			// of them, expected is 10 for the line itself and 11 where the error is seen on the
			// next line. A line not found makes IndexOf return -1, and Substring then throws.
			int expected = s_text.Substring(0, s_text.IndexOf(line + "\n", StringComparison.Ordinal)).Count(c => c == '\n') + linesAfter;
			// Search and replacement both include the trailing \n, so only the whole line matches,
			// not a longer line beginning with the same text.
			var error = Assert.Throws<BuilderImportException>(() => Load(s_text.Replace(line + "\n", broken + "\n")));
			Assert.Equal(expected, error.Line);
			// The error also carries a position within the line, at least 1.
			Assert.True(error.Character >= 1);
		}
	}
}
