require "Wherigo"
ZonePoint = Wherigo.ZonePoint
Distance = Wherigo.Distance
Player = Wherigo.Player

-- #Author Directives Go Here# --
-- #End Author Directives# --

cartTest = Wherigo.ZCartridge()

-- MessageBox Callback Functions Table used by the Builder --
cartTest.MsgBoxCBFuncs = {}

-- Media --
zmediaLogo = Wherigo.ZMedia(cartTest)
zmediaLogo.Id="2b0bbb4c-7a3c-4a6e-a0a4-7f5b8d6f5d11"
zmediaLogo.Name="Logo"
zmediaLogo.Description=""
zmediaLogo.AltText="The logo"
zmediaLogo.Resources = {
	{ Type = "jpg", Filename = "logo.jpg", Directives = {"NoResize"}, },
}
-- Cartridge Info --
cartTest.Id="6c4d1f50-3c57-4e1b-9f1e-1f2b9a0c7e01"
cartTest.Name="Test"
cartTest.Description=[[A small test cartridge]]
cartTest.Visible=true
cartTest.Activity="Geocache"
cartTest.StartingLocationDescription=[[]]
cartTest.StartingLocation = ZonePoint(50.08,14.42,0)
cartTest.Version="1"
cartTest.Company=""
cartTest.Author="Tester"
cartTest.BuilderVersion="2.0.5129.5086"
cartTest.CreateDate="3/29/2011 2:13:27 PM"
cartTest.PublishDate="1/1/0001 12:00:00 AM"
cartTest.UpdateDate="3/30/2011 9:01:02 AM"
cartTest.LastPlayedDate="1/1/0001 12:00:00 AM"
cartTest.TargetDevice="PocketPC"
cartTest.TargetDeviceVersion="0"
cartTest.StateId="1"
cartTest.CountryId="2"
cartTest.Complete=false
cartTest.UseLogging=true

cartTest.Media=zmediaLogo

-- Zones --
zoneStart = Wherigo.Zone(cartTest)
zoneStart.Id="1a2b3c4d-0000-4000-8000-000000000001"
zoneStart.Name="Start"
zoneStart.Description=[[Where it begins]]
zoneStart.Visible=true
zoneStart.Commands = {}
zoneStart.DistanceRange = Distance(-1, "feet")
zoneStart.ShowObjects="OnEnter"
zoneStart.ProximityRange = Distance(60, "meters")
zoneStart.AllowSetPositionTo=false
zoneStart.Active=true
zoneStart.Points = {
	ZonePoint(50.0801,14.4201,0),
	ZonePoint(50.0802,14.4205,0),
	ZonePoint(50.0798,14.4206,0)
}
zoneStart.OriginalPoint = ZonePoint(50.08,14.4204,0)
zoneStart.DistanceRangeUOM = "Feet"
zoneStart.ProximityRangeUOM = "Meters"
zoneStart.OutOfRangeName = ""
zoneStart.InRangeName = ""
zoneStart.Media=zmediaLogo

-- Characters --
zcharacterGuide = Wherigo.ZCharacter(cartTest)
zcharacterGuide.Id="1a2b3c4d-0000-4000-8000-000000000002"
zcharacterGuide.Name="Guide"
zcharacterGuide.Description=[[]]
zcharacterGuide.Visible=true
zcharacterGuide.Commands = {}
zcharacterGuide.ObjectLocation = ZonePoint(50.08,14.4204,0)
zcharacterGuide.Gender="Female"
zcharacterGuide.Type="NPC"
zcharacterGuide.Container = zoneStart

-- Items --
zitemKey = Wherigo.ZItem(cartTest)
zitemKey.Id="1a2b3c4d-0000-4000-8000-000000000003"
zitemKey.Name="Key"
zitemKey.Description=[[A rusty key]]
zitemKey.Visible=true
zitemKey.Icon=zmediaLogo
zitemKey.Commands = {
	Give = Wherigo.ZCommand{Text="Give", CmdWith=true, Enabled=true, EmptyTargetListText="Nobody here"},
}
zitemKey.Commands.Give.Custom = true
zitemKey.Commands.Give.Id="1a2b3c4d-0000-4000-8000-000000000009"
zitemKey.Commands.Give.WorksWithAll = false
zitemKey.Commands.Give.WorksWithListIds = {"1a2b3c4d-0000-4000-8000-000000000002", }
zitemKey.ObjectLocation = Wherigo.INVALID_ZONEPOINT
zitemKey.Locked = false
zitemKey.Opened = false
zitemKey.Container = Player

-- Tasks --
ztaskOpen = Wherigo.ZTask(cartTest)
ztaskOpen.Id="1a2b3c4d-0000-4000-8000-000000000004"
ztaskOpen.Name="Open the door"
ztaskOpen.Description=[[]]
ztaskOpen.Visible=true
ztaskOpen.Active=true
ztaskOpen.Complete=false
ztaskOpen.CorrectState = "None"

-- Cartridge Variables --
Score = 5
cartTest.ZVariables = {Score = 5}

-- Builder Variables (to be read by the builder only) --
buildervar = {}
buildervar.Score = {}
buildervar.Score.Id ="1a2b3c4d-0000-4000-8000-000000000005"
buildervar.Score.Name = "Score"
buildervar.Score.Type = "Number"
buildervar.Score.Data=[[5]]
buildervar.Score.Description=[[Points]]

-- ZTimers --
ztimerClock = Wherigo.ZTimer(cartTest)
ztimerClock.Id="1a2b3c4d-0000-4000-8000-000000000006"
ztimerClock.Name="Clock"
ztimerClock.Description=[[]]
ztimerClock.Visible=true
ztimerClock.Duration = 60
ztimerClock.Type = "Countdown"

-- Inputs --
zinputDoor = Wherigo.ZInput(cartTest)
zinputDoor.Id="1a2b3c4d-0000-4000-8000-000000000007"
zinputDoor.Name="Door"
zinputDoor.Description=[[]]
zinputDoor.Visible=true
zinputDoor.Choices = {"Open", "Leave"}
zinputDoor.InputType = "MultipleChoice"
zinputDoor.Text = "What now?"

-- WorksWithList for object commands --
zitemKey.Commands.Give.WorksWithList = {zcharacterGuide, }

-------------------------------------------------------------------------------
------Builder Generated functions, Do not Edit, this will be overwritten------
-------------------------------------------------------------------------------

function zoneStart:OnEnter()
-- #GroupDescription=Welcome --
-- #Comment=Welcome Comment --
Wherigo.MessageBox{Text=[[Welcome!]],Media=zmediaLogo,Buttons={"Yes","No"},Callback=cartTest.MsgBoxCBFuncs.MsgBoxCB1}
ztimerClock:Start()
end

function zitemKey:OnGive(target)
zitemKey:MoveTo(target)
end

------End Builder Generated functions, Do not Edit, this will be overwritten------
-------------------------------------------------------------------------------
------Builder Generated callbacks, Do not Edit, this will be overwritten------
-------------------------------------------------------------------------------
--#LASTCALLBACKKEY=1#--
cartTest.MsgBoxCBFuncs.MsgBoxCB1 = function(action)
if action ~= nil then
	if action == "Button1" then
		Score = Score + 1
	end
end
end
------End Builder Generated callbacks, Do not Edit, this will be overwritten------
-- #Author Functions Go Here# --
-- #End Author Functions# --
-- Nothing after this line --
return cartTest
