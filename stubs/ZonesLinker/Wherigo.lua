-- Stand-in for the Wherigo engine's Lua module "Wherigo": the zones-linker stand-in evaluates a cartridge with it
-- only to record what the cartridge declares. Constructors build plain tables; nothing of a game runs.
local Wherigo = {}
local media = {}
Wherigo._Media = media

-- Builds an object of a class; the argument is the cartridge or a table {Cartridge = c, Container = z, ...}.
local function constructor(class)
	return function(arg)
		local obj
		if type(arg) == "table" and arg.ClassName == nil then
			obj = arg
		else
			obj = { Cartridge = arg }
		end
		obj.ClassName = class
		obj.Commands = obj.Commands or {}
		local cart = obj.Cartridge
		if type(cart) == "table" and cart.AllZObjects ~= nil then
			table.insert(cart.AllZObjects, obj)
		end
		return obj
	end
end

local function copy(class, tbl)
	local obj = { ClassName = class }
	for k, v in pairs(tbl or {}) do
		obj[k] = v
	end
	return obj
end

for _, class in ipairs({ "Zone", "ZCharacter", "ZItem", "ZTask", "ZTimer", "ZInput" }) do
	Wherigo[class] = constructor(class)
end

local newMedia = constructor("ZMedia")
function Wherigo.ZMedia(arg)
	local obj = newMedia(arg)
	table.insert(media, obj)
	return obj
end

function Wherigo.ZCartridge()
	local cart = { ClassName = "ZCartridge", AllZObjects = {}, ZVariables = {} }
	Wherigo._Cartridge = Wherigo._Cartridge or cart
	return cart
end

function Wherigo.ZCommand(tbl) return copy("ZCommand", tbl) end
function Wherigo.ZReciprocalCommand(tbl) return copy("ZReciprocalCommand", tbl) end

function Wherigo.ZonePoint(latitude, longitude, altitude)
	return { ClassName = "ZonePoint", latitude = latitude, longitude = longitude, altitude = altitude or 0 }
end

function Wherigo.Distance(value, units)
	return { ClassName = "Distance", value = value, units = units or "meters" }
end

function Wherigo.Bearing(value)
	return { ClassName = "Bearing", value = value }
end

function Wherigo.NoCaseEquals(a, b)
	return type(a) == "string" and type(b) == "string" and string.lower(a) == string.lower(b)
end

-- What a player shows or does; the linker plays nothing.
for _, name in ipairs({ "MessageBox", "Dialog", "GetInput", "ShowScreen", "PlayAudio", "ShowStatusText", "Command", "LogMessage" }) do
	Wherigo[name] = function() end
end

Wherigo.INVALID_ZONEPOINT = Wherigo.ZonePoint(360, 360, 360)
Wherigo.MAINSCREEN = 0
Wherigo.LOCATIONSCREEN = 1
Wherigo.ITEMSCREEN = 2
Wherigo.INVENTORYSCREEN = 3
Wherigo.TASKSCREEN = 4
Wherigo.DETAILSCREEN = 5

Wherigo.Player = constructor("ZCharacter")(nil)
Wherigo.Player.ObjectLocation = Wherigo.INVALID_ZONEPOINT
Wherigo.Player.PositionAccuracy = Wherigo.Distance(5, "meters")
Wherigo.Player.InsideOfZones = {}

return Wherigo
