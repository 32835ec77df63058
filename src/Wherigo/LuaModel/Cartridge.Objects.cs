using System;
using LorroRex.LuaParser.Interpreter;

namespace LorroRex.Urwigo.Wherigo.LuaModel
{
	/// <summary>
	/// A Wherigo object of a Builder cartridge: anything with an id, a name and a description.
	/// </summary>
	public class ZObject : BaseObject
	{
		/// <summary>Gets or sets the id (Builder writes it as a GUID string).</summary>
		public Guid Id { get; set; }

		/// <summary>Gets or sets the name.</summary>
		public string Name { get; set; }

		/// <summary>Gets or sets the description.</summary>
		public string Description { get; set; }
	}

	/// <summary>
	/// An object the player can see: it has a visibility, a media and an icon.
	/// </summary>
	public class VisibleObject : ZObject
	{
		/// <summary>Gets or sets whether the object is visible.</summary>
		public bool Visible { get; set; }

		/// <summary>Gets or sets the media shown with the object (null for none).</summary>
		public Media Media { get; set; }

		/// <summary>Gets or sets the icon (null for none).</summary>
		public Media Icon { get; set; }
	}

	/// <summary>
	/// An object that is placed in a container (zone, character or the player): an item or a character.
	/// </summary>
	public class ZoneObject : VisibleObject
	{
		/// <summary>Gets or sets the container (null when the object is nowhere).</summary>
		public ZObject Container { get; set; }

		/// <summary>Gets or sets the location in the container (null for <c>Wherigo.INVALID_ZONEPOINT</c>).</summary>
		public ZonePoint ObjectLocation { get; set; }
	}

	/// <summary>
	/// The player (<c>Wherigo.Player</c>): an object that can hold items, but none that the import lists.
	/// </summary>
	public class PlayerObject : ZObject
	{
	}

	/// <summary>
	/// A media (<c>Wherigo.ZMedia</c>) with its resource files.
	/// </summary>
	public class Media : ZObject
	{
		/// <summary>
		/// Never null. The setter replaces null with an empty table, so callers can enumerate the
		/// resources without a check.
		/// </summary>
		private ILuaContext m_resources = new LuaDictionaryContext(null, null);

		/// <summary>Gets or sets the alternative text.</summary>
		public string AltText { get; set; }

		/// <summary>Gets or sets the resources, <see cref="MediaResource"/> values in file order.</summary>
		public ILuaContext Resources
		{
			// Holds MediaResource values once ConvertSetValue has run for a table assigned to
			// Resources.
			get { return m_resources; }
			set { m_resources = value ?? new LuaDictionaryContext(null, null); }
		}

		/// <summary>
		/// Turns each plain table of <see cref="Resources"/> (<c>{ Type = "jpg", Filename = "a.jpg", Directives = {} }</c>)
		/// into a <see cref="MediaResource"/>.
		/// </summary>
		protected override object ConvertSetValue(string propertyName, object value, Type targetType)
		{
			// Only a table assigned to Resources is converted. Every other property, and a
			// non-table value for Resources, takes the base conversion unchanged.
			var table = value as LuaDictionaryContext;
			if (propertyName != "Resources" || table == null)
				return base.ConvertSetValue(propertyName, value, targetType);
			// A new table is filled rather than the source one, because the source is only read
			// while it is enumerated.
			var resources = new LuaDictionaryContext(null, null);
			foreach (LuaField field in table)
			{
				// A value that is already a MediaResource is kept as it is, so a table that was
				// converted before passes through unchanged.
				var resource = field.Value as MediaResource;
				if (resource == null)
				{
					// The new resource shares the owner's GlobalContext, as every object built for
					// this cartridge does.
					resource = new MediaResource { GlobalContext = GlobalContext };
					// The entry must itself be a table of fields such as Type, Filename and
					// Directives. Any other value makes this cast or the enumeration throw.
					foreach (LuaField resourceField in (ILuaContext)field.Value)
						resource.SetValue(resourceField.Key, resourceField.Value);
				}
				// Keys are kept, so { [1] = {...}, [2] = {...} } still yields entries 1 and 2 in
				// file order.
				resources.SetValue(field.Key, resource);
			}
			// The caller stores this table in place of the plain one it passed in.
			return resources;
		}
	}

	/// <summary>
	/// One file of a media.
	/// </summary>
	public class MediaResource : BaseObject
	{
		/// <summary>
		/// Null until Path is set explicitly. The getter then falls back to Filename.
		/// </summary>
		private string m_path;
		/// <summary>
		/// Never null, like Resources. The setter turns null into an empty table.
		/// </summary>
		private ILuaContext m_directives = new LuaDictionaryContext(null, null);

		/// <summary>Gets or sets the file type (<c>"jpg"</c>, <c>"wav"</c>, ...).</summary>
		public string Type { get; set; }

		/// <summary>Gets or sets the file name.</summary>
		public string Filename { get; set; }

		/// <summary>Gets or sets the path of the file, relative to the folder of the cartridge; the file name when not set.</summary>
		public string Path
		{
			// Example: Filename "a.jpg" with no Path set gives "a.jpg". The importer then combines
			// the cartridge folder with this bare name.
			get { return m_path ?? Filename; }
			// Setting null restores the fallback to Filename.
			set { m_path = value; }
		}

		/// <summary>Gets or sets the directives (string values such as <c>"NoResize"</c>).</summary>
		public ILuaContext Directives
		{
			// The importer enumerates these values and only acts on string entries such as
			// "NoResize". Other values are ignored.
			get { return m_directives; }
			// A null assignment becomes an empty table, so directive loops need no null check.
			set { m_directives = value ?? new LuaDictionaryContext(null, null); }
		}
	}

	/// <summary>
	/// The cartridge (<c>Wherigo.ZCartridge</c>).
	/// </summary>
	public class Cartridge : VisibleObject
	{
		/// <summary>Gets or sets whether the cartridge is complete.</summary>
		public bool Complete { get; set; }
		/// <summary>Gets or sets the activity type.</summary>
		public WigoActivityType Activity { get; set; }
		/// <summary>Gets or sets the author.</summary>
		public string Author { get; set; }
		/// <summary>Gets or sets the company.</summary>
		public string Company { get; set; }
		/// <summary>Gets or sets the creation date, as Builder writes it (<c>"3/29/2011 2:13:27 PM"</c>).</summary>
		public string CreateDate { get; set; }
		/// <summary>Gets or sets the date of the last update, as Builder writes it.</summary>
		public string UpdateDate { get; set; }
		/// <summary>Gets or sets the starting location (null for a play-anywhere cartridge).</summary>
		public ZonePoint StartingLocation { get; set; }
		/// <summary>Gets or sets the description of the starting location.</summary>
		public string StartingLocationDescription { get; set; }
		/// <summary>Gets or sets whether the player logs the game.</summary>
		public bool UseLogging { get; set; }
		/// <summary>Gets or sets the version.</summary>
		public string Version { get; set; }
		/// <summary>Gets or sets the handler run when the cartridge starts.</summary>
		public ILuaFunction OnStart { get; set; }
		/// <summary>Gets or sets the handler run when the cartridge ends.</summary>
		public ILuaFunction OnEnd { get; set; }
		/// <summary>Gets or sets the handler run when a saved game is restored.</summary>
		public ILuaFunction OnRestore { get; set; }
		/// <summary>Gets or sets the handler run when the game is saved.</summary>
		public ILuaFunction OnSync { get; set; }
	}

	/// <summary>
	/// A zone (<c>Wherigo.Zone</c>).
	/// </summary>
	public class Zone : VisibleObject, ICommands
	{
		/// <summary>Gets or sets whether the zone is active.</summary>
		public bool Active { get; set; }
		/// <summary>Gets or sets the distance range (value -1: infinite).</summary>
		public Distance DistanceRange { get; set; }
		/// <summary>Gets or sets the proximity range.</summary>
		public Distance ProximityRange { get; set; }
		/// <summary>Gets or sets when the objects of the zone are shown.</summary>
		public WigoZoneShowObjects ShowObjects { get; set; }
		/// <summary>Gets or sets the point the zone is located at.</summary>
		public ZonePoint OriginalPoint { get; set; }
		/// <summary>Gets or sets the points of the polygon, <see cref="ZonePoint"/> values in order.</summary>
		public ILuaContext Points { get; set; }
		/// <summary>Gets or sets the commands, <see cref="Command"/> values keyed by identifier.</summary>
		public ILuaContext Commands { get; set; }
		/// <summary>Gets or sets the handler run when the player enters the zone.</summary>
		public ILuaFunction OnEnter { get; set; }
		/// <summary>Gets or sets the handler run when the player leaves the zone.</summary>
		public ILuaFunction OnExit { get; set; }
		/// <summary>Gets or sets the handler run when the player comes within the distance range.</summary>
		public ILuaFunction OnDistant { get; set; }
		/// <summary>Gets or sets the handler run when the player comes within the proximity range.</summary>
		public ILuaFunction OnProximity { get; set; }
		/// <summary>Gets or sets the handler run when the zone is activated or deactivated.</summary>
		public ILuaFunction OnSetActive { get; set; }
	}

	/// <summary>
	/// An item (<c>Wherigo.ZItem</c>).
	/// </summary>
	public class Item : ZoneObject, ICommands
	{
		/// <summary>Gets or sets whether the item is locked.</summary>
		public bool Locked { get; set; }
		/// <summary>Gets or sets whether the item is opened.</summary>
		public bool Opened { get; set; }
		/// <summary>Gets or sets the commands, <see cref="Command"/> values keyed by identifier.</summary>
		public ILuaContext Commands { get; set; }
		/// <summary>Gets or sets the handler run when the item is clicked.</summary>
		public ILuaFunction OnClick { get; set; }
	}

	/// <summary>
	/// A character (<c>Wherigo.ZCharacter</c>).
	/// </summary>
	public class Character : ZoneObject, ICommands
	{
		/// <summary>Gets or sets the gender.</summary>
		public WigoCharacterGender Gender { get; set; }
		/// <summary>Gets or sets the commands, <see cref="Command"/> values keyed by identifier.</summary>
		public ILuaContext Commands { get; set; }
		/// <summary>Gets or sets the handler run when the character is clicked.</summary>
		public ILuaFunction OnClick { get; set; }
	}

	/// <summary>
	/// A task (<c>Wherigo.ZTask</c>).
	/// </summary>
	public class Task : VisibleObject
	{
		/// <summary>Gets or sets whether the task is active.</summary>
		public bool Active { get; set; }
		/// <summary>Gets or sets whether the task is complete.</summary>
		public bool Complete { get; set; }
		/// <summary>Gets or sets whether the task was done correctly.</summary>
		public WigoTaskCorrectness CorrectState { get; set; }
		/// <summary>Gets or sets the handler run when the task is activated or deactivated.</summary>
		public ILuaFunction OnSetActive { get; set; }
		/// <summary>Gets or sets the handler run when the task is completed.</summary>
		public ILuaFunction OnSetComplete { get; set; }
		/// <summary>Gets or sets the handler run when the correct state changes.</summary>
		public ILuaFunction OnSetCorrectState { get; set; }
		/// <summary>Gets or sets the handler run when the task is clicked.</summary>
		public ILuaFunction OnClick { get; set; }
	}

	/// <summary>
	/// A question to the player (<c>Wherigo.ZInput</c>).
	/// </summary>
	public class Input : VisibleObject
	{
		/// <summary>Gets or sets the kind of answer.</summary>
		public WigoInputType InputType { get; set; }
		/// <summary>Gets or sets the question.</summary>
		public string Text { get; set; }
		/// <summary>Gets or sets the choices of a multiple choice question, string values in order (null when none).</summary>
		public ILuaContext Choices { get; set; }
		/// <summary>Gets or sets the handler run with the answer.</summary>
		public ILuaFunction OnGetInput { get; set; }
	}

	/// <summary>
	/// A timer (<c>Wherigo.ZTimer</c>).
	/// </summary>
	public class Timer : VisibleObject
	{
		/// <summary>Gets or sets the kind of timer.</summary>
		public WigoTimerType Type { get; set; }
		/// <summary>Gets or sets the duration in seconds.</summary>
		public double Duration { get; set; }
		/// <summary>Gets or sets the handler run when the timer starts.</summary>
		public ILuaFunction OnStart { get; set; }
		/// <summary>Gets or sets the handler run when the timer stops.</summary>
		public ILuaFunction OnStop { get; set; }
		/// <summary>Gets or sets the handler run when the timer elapses.</summary>
		public ILuaFunction OnTick { get; set; }
	}

	/// <summary>
	/// A cartridge variable, declared in the Builder's <c>buildervar</c> table.
	/// </summary>
	public class Variable : ZObject
	{
		/// <summary>Gets or sets the type of the variable.</summary>
		public WigoVariableType Type { get; set; }
	}

	/// <summary>
	/// A command of a zone, item or character (<c>Wherigo.ZCommand{...}</c>); its handler is the owner's field
	/// "On" + the command's key.
	/// </summary>
	public class Command : BaseObject
	{
		/// <summary>Gets or sets the text shown to the player.</summary>
		public string Text { get; set; }
		/// <summary>Gets or sets whether the command is enabled.</summary>
		public bool Enabled { get; set; }
		/// <summary>Gets or sets the text shown when no target is available.</summary>
		public string EmptyTargetListText { get; set; }
		/// <summary>Gets or sets whether the command works with a target.</summary>
		public bool CmdWith { get; set; }
		/// <summary>Gets or sets whether every object is a target.</summary>
		public bool WorksWithAll { get; set; }
		/// <summary>Gets or sets the ids (GUID strings) of the targets (null when not given).</summary>
		public ILuaContext WorksWithListIds { get; set; }
	}

	/// <summary>
	/// A point on the earth (<c>ZonePoint(latitude, longitude, altitude)</c>).
	/// </summary>
	public class ZonePoint
	{
		/// <summary>Creates a point.</summary>
		public ZonePoint(double x, double y, double altitude)
		{
			// X is the latitude and Y the longitude, in the order ZonePoint(latitude, longitude,
			// altitude) passes them. The importer drops Altitude.
			X = x;
			Y = y;
			Altitude = altitude;
		}

		/// <summary>Gets the latitude.</summary>
		public double X { get; private set; }
		/// <summary>Gets the longitude.</summary>
		public double Y { get; private set; }
		/// <summary>Gets the altitude.</summary>
		public double Altitude { get; private set; }
	}

	/// <summary>
	/// A distance (<c>Distance(value, "unit")</c>).
	/// </summary>
	public class Distance
	{
		/// <summary>Creates a distance.</summary>
		public Distance(double value, WigoDistanceUnit unit)
		{
			// A Value of -1 stands for an infinite distance. The importer turns it into a zone
			// with no distance range.
			Value = value;
			// The unit has already been parsed from its name by the Distance constructor in the
			// cartridge context.
			Unit = unit;
		}

		/// <summary>Gets the value (-1 for an infinite distance).</summary>
		public double Value { get; private set; }
		/// <summary>Gets the unit.</summary>
		public WigoDistanceUnit Unit { get; private set; }
	}
}
