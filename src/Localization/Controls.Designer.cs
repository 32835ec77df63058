namespace LorroRex.Urwigo.Localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Controls {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Controls() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroRex.Urwigo.Localization.Controls", typeof(Controls).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AppCommand_Build {
            get {
                return ResourceManager.GetString("AppCommand_Build", resourceCulture);
            }
        }
        
        public static string AppCommand_Compile {
            get {
                return ResourceManager.GetString("AppCommand_Compile", resourceCulture);
            }
        }
        
        public static string AppCommand_DiagramAddBranch {
            get {
                return ResourceManager.GetString("AppCommand_DiagramAddBranch", resourceCulture);
            }
        }
        
        public static string AppCommand_EditItem {
            get {
                return ResourceManager.GetString("AppCommand_EditItem", resourceCulture);
            }
        }
        
        public static string AppCommand_ImportBuilderCartridge {
            get {
                return ResourceManager.GetString("AppCommand_ImportBuilderCartridge", resourceCulture);
            }
        }
        
        public static string AppCommand_NewItem {
            get {
                return ResourceManager.GetString("AppCommand_NewItem", resourceCulture);
            }
        }
        
        public static string AppCommand_Run {
            get {
                return ResourceManager.GetString("AppCommand_Run", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CharacterListColDescription {
            get {
                return ResourceManager.GetString("CharacterListColDescription", resourceCulture);
            }
        }
        
        public static string CharacterListColGender {
            get {
                return ResourceManager.GetString("CharacterListColGender", resourceCulture);
            }
        }
        
        public static string CharacterListColImage {
            get {
                return ResourceManager.GetString("CharacterListColImage", resourceCulture);
            }
        }
        
        public static string CharacterListColName {
            get {
                return ResourceManager.GetString("CharacterListColName", resourceCulture);
            }
        }
        
        public static string CharacterListColVisible {
            get {
                return ResourceManager.GetString("CharacterListColVisible", resourceCulture);
            }
        }
        
        public static string CharacterListGender {
            get {
                return ResourceManager.GetString("CharacterListGender", resourceCulture);
            }
        }
        
        public static string CharacterListHidden {
            get {
                return ResourceManager.GetString("CharacterListHidden", resourceCulture);
            }
        }
        
        public static string CharacterListVisible {
            get {
                return ResourceManager.GetString("CharacterListVisible", resourceCulture);
            }
        }
        
        public static string Command_Name {
            get {
                return ResourceManager.GetString("Command_Name", resourceCulture);
            }
        }
        
        public static string Command_NothingAvailable {
            get {
                return ResourceManager.GetString("Command_NothingAvailable", resourceCulture);
            }
        }
        
        public static string CommandDisabled {
            get {
                return ResourceManager.GetString("CommandDisabled", resourceCulture);
            }
        }
        
        public static string CommandEnabled {
            get {
                return ResourceManager.GetString("CommandEnabled", resourceCulture);
            }
        }
        
        public static string CommandTargets {
            get {
                return ResourceManager.GetString("CommandTargets", resourceCulture);
            }
        }
        
        public static string CommandTargetsCharacters {
            get {
                return ResourceManager.GetString("CommandTargetsCharacters", resourceCulture);
            }
        }
        
        public static string CommandTargetsItems {
            get {
                return ResourceManager.GetString("CommandTargetsItems", resourceCulture);
            }
        }
        
        public static string CommandTargetsZones {
            get {
                return ResourceManager.GetString("CommandTargetsZones", resourceCulture);
            }
        }
        
        public static string CoordinateEditorClear {
            get {
                return ResourceManager.GetString("CoordinateEditorClear", resourceCulture);
            }
        }
        
        public static string CoordinateEditorEditMap {
            get {
                return ResourceManager.GetString("CoordinateEditorEditMap", resourceCulture);
            }
        }
        
        public static string CoordinateEditorInvalid {
            get {
                return ResourceManager.GetString("CoordinateEditorInvalid", resourceCulture);
            }
        }
        
        public static string CoordinateMapCenter {
            get {
                return ResourceManager.GetString("CoordinateMapCenter", resourceCulture);
            }
        }
        
        public static string CoordinateMapCenterZones {
            get {
                return ResourceManager.GetString("CoordinateMapCenterZones", resourceCulture);
            }
        }
        
        public static string CoordinateMapDialogTitle {
            get {
                return ResourceManager.GetString("CoordinateMapDialogTitle", resourceCulture);
            }
        }
        
        public static string CoordinateMapDisplayZones {
            get {
                return ResourceManager.GetString("CoordinateMapDisplayZones", resourceCulture);
            }
        }
        
        public static string DiagramAddBranch {
            get {
                return ResourceManager.GetString("DiagramAddBranch", resourceCulture);
            }
        }
        
        public static string DiagramDialogAddBranch {
            get {
                return ResourceManager.GetString("DiagramDialogAddBranch", resourceCulture);
            }
        }
        
        public static string DiagramDragActionsHere {
            get {
                return ResourceManager.GetString("DiagramDragActionsHere", resourceCulture);
            }
        }
        
        public static string DiagramDragExpressionHere {
            get {
                return ResourceManager.GetString("DiagramDragExpressionHere", resourceCulture);
            }
        }
        
        public static string DiagramDragExpressionsHere {
            get {
                return ResourceManager.GetString("DiagramDragExpressionsHere", resourceCulture);
            }
        }
        
        public static string DiagramIfElseAddBranch {
            get {
                return ResourceManager.GetString("DiagramIfElseAddBranch", resourceCulture);
            }
        }
        
        public static string DiagramIfElseBranchCondition {
            get {
                return ResourceManager.GetString("DiagramIfElseBranchCondition", resourceCulture);
            }
        }
        
        public static string DiagramMessageBoxClickedAction {
            get {
                return ResourceManager.GetString("DiagramMessageBoxClickedAction", resourceCulture);
            }
        }
        
        public static string DiagramMoveActionTo {
            get {
                return ResourceManager.GetString("DiagramMoveActionTo", resourceCulture);
            }
        }
        
        public static string DiagramNoBranches {
            get {
                return ResourceManager.GetString("DiagramNoBranches", resourceCulture);
            }
        }
        
        public static string DiagramNoDialogEntries {
            get {
                return ResourceManager.GetString("DiagramNoDialogEntries", resourceCulture);
            }
        }
        
        public static string DiagramRandomChoiceAddBranch {
            get {
                return ResourceManager.GetString("DiagramRandomChoiceAddBranch", resourceCulture);
            }
        }
        
        public static string DiagramRandomExpressionFrom {
            get {
                return ResourceManager.GetString("DiagramRandomExpressionFrom", resourceCulture);
            }
        }
        
        public static string DiagramRandomExpressionTo {
            get {
                return ResourceManager.GetString("DiagramRandomExpressionTo", resourceCulture);
            }
        }
        
        public static string Disable {
            get {
                return ResourceManager.GetString("Disable", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string ErrorsDockDescription {
            get {
                return ResourceManager.GetString("ErrorsDockDescription", resourceCulture);
            }
        }
        
        public static string ErrorsDockObject {
            get {
                return ResourceManager.GetString("ErrorsDockObject", resourceCulture);
            }
        }
        
        public static string ErrorsDockTitle {
            get {
                return ResourceManager.GetString("ErrorsDockTitle", resourceCulture);
            }
        }
        
        public static string EventEditorHandled {
            get {
                return ResourceManager.GetString("EventEditorHandled", resourceCulture);
            }
        }
        
        public static string EventEditorUnhandled {
            get {
                return ResourceManager.GetString("EventEditorUnhandled", resourceCulture);
            }
        }
        
        public static string FunctionListDescription {
            get {
                return ResourceManager.GetString("FunctionListDescription", resourceCulture);
            }
        }
        
        public static string FunctionListName {
            get {
                return ResourceManager.GetString("FunctionListName", resourceCulture);
            }
        }
        
        public static string InputListColDescription {
            get {
                return ResourceManager.GetString("InputListColDescription", resourceCulture);
            }
        }
        
        public static string InputListColImage {
            get {
                return ResourceManager.GetString("InputListColImage", resourceCulture);
            }
        }
        
        public static string InputListColName {
            get {
                return ResourceManager.GetString("InputListColName", resourceCulture);
            }
        }
        
        public static string InputListColText {
            get {
                return ResourceManager.GetString("InputListColText", resourceCulture);
            }
        }
        
        public static string InputListColType {
            get {
                return ResourceManager.GetString("InputListColType", resourceCulture);
            }
        }
        
        public static string InputListType {
            get {
                return ResourceManager.GetString("InputListType", resourceCulture);
            }
        }
        
        public static string ItemListClosed {
            get {
                return ResourceManager.GetString("ItemListClosed", resourceCulture);
            }
        }
        
        public static string ItemListColDescription {
            get {
                return ResourceManager.GetString("ItemListColDescription", resourceCulture);
            }
        }
        
        public static string ItemListColImage {
            get {
                return ResourceManager.GetString("ItemListColImage", resourceCulture);
            }
        }
        
        public static string ItemListColLocation {
            get {
                return ResourceManager.GetString("ItemListColLocation", resourceCulture);
            }
        }
        
        public static string ItemListColLocked {
            get {
                return ResourceManager.GetString("ItemListColLocked", resourceCulture);
            }
        }
        
        public static string ItemListColName {
            get {
                return ResourceManager.GetString("ItemListColName", resourceCulture);
            }
        }
        
        public static string ItemListColOpened {
            get {
                return ResourceManager.GetString("ItemListColOpened", resourceCulture);
            }
        }
        
        public static string ItemListColVisible {
            get {
                return ResourceManager.GetString("ItemListColVisible", resourceCulture);
            }
        }
        
        public static string ItemListHidden {
            get {
                return ResourceManager.GetString("ItemListHidden", resourceCulture);
            }
        }
        
        public static string ItemListLocked {
            get {
                return ResourceManager.GetString("ItemListLocked", resourceCulture);
            }
        }
        
        public static string ItemListOpened {
            get {
                return ResourceManager.GetString("ItemListOpened", resourceCulture);
            }
        }
        
        public static string ItemListUnlocked {
            get {
                return ResourceManager.GetString("ItemListUnlocked", resourceCulture);
            }
        }
        
        public static string ItemListVisible {
            get {
                return ResourceManager.GetString("ItemListVisible", resourceCulture);
            }
        }
        
        public static string ListContainer_Delete {
            get {
                return ResourceManager.GetString("ListContainer_Delete", resourceCulture);
            }
        }
        
        public static string ListContainer_EditItem {
            get {
                return ResourceManager.GetString("ListContainer_EditItem", resourceCulture);
            }
        }
        
        public static string ListContainer_NewItem {
            get {
                return ResourceManager.GetString("ListContainer_NewItem", resourceCulture);
            }
        }
        
        public static string MediaEditorEdit {
            get {
                return ResourceManager.GetString("MediaEditorEdit", resourceCulture);
            }
        }
        
        public static string MediaEditorNewMedia {
            get {
                return ResourceManager.GetString("MediaEditorNewMedia", resourceCulture);
            }
        }
        
        public static string MediaEditorNone {
            get {
                return ResourceManager.GetString("MediaEditorNone", resourceCulture);
            }
        }
        
        public static string MediaListAltText {
            get {
                return ResourceManager.GetString("MediaListAltText", resourceCulture);
            }
        }
        
        public static string MediaListDescription {
            get {
                return ResourceManager.GetString("MediaListDescription", resourceCulture);
            }
        }
        
        public static string MediaListImage {
            get {
                return ResourceManager.GetString("MediaListImage", resourceCulture);
            }
        }
        
        public static string MediaListName {
            get {
                return ResourceManager.GetString("MediaListName", resourceCulture);
            }
        }
        
        public static string MediaResourcesControl_Copy {
            get {
                return ResourceManager.GetString("MediaResourcesControl_Copy", resourceCulture);
            }
        }
        
        public static string MediaResourcesControl_CopyTitle {
            get {
                return ResourceManager.GetString("MediaResourcesControl_CopyTitle", resourceCulture);
            }
        }
        
        public static string MediaResourcesControl_Filter {
            get {
                return ResourceManager.GetString("MediaResourcesControl_Filter", resourceCulture);
            }
        }
        
        public static string MediaResourcesControl_Title {
            get {
                return ResourceManager.GetString("MediaResourcesControl_Title", resourceCulture);
            }
        }
        
        public static string ObjectLocationAnywhere {
            get {
                return ResourceManager.GetString("ObjectLocationAnywhere", resourceCulture);
            }
        }
        
        public static string ObjectLocationNone {
            get {
                return ResourceManager.GetString("ObjectLocationNone", resourceCulture);
            }
        }
        
        public static string ObjectsDockCharacters {
            get {
                return ResourceManager.GetString("ObjectsDockCharacters", resourceCulture);
            }
        }
        
        public static string ObjectsDockCurrent {
            get {
                return ResourceManager.GetString("ObjectsDockCurrent", resourceCulture);
            }
        }
        
        public static string ObjectsDockFunctions {
            get {
                return ResourceManager.GetString("ObjectsDockFunctions", resourceCulture);
            }
        }
        
        public static string ObjectsDockInputs {
            get {
                return ResourceManager.GetString("ObjectsDockInputs", resourceCulture);
            }
        }
        
        public static string ObjectsDockItems {
            get {
                return ResourceManager.GetString("ObjectsDockItems", resourceCulture);
            }
        }
        
        public static string ObjectsDockMedia {
            get {
                return ResourceManager.GetString("ObjectsDockMedia", resourceCulture);
            }
        }
        
        public static string ObjectsDockTasks {
            get {
                return ResourceManager.GetString("ObjectsDockTasks", resourceCulture);
            }
        }
        
        public static string ObjectsDockTimers {
            get {
                return ResourceManager.GetString("ObjectsDockTimers", resourceCulture);
            }
        }
        
        public static string ObjectsDockTitle {
            get {
                return ResourceManager.GetString("ObjectsDockTitle", resourceCulture);
            }
        }
        
        public static string ObjectsDockVariables {
            get {
                return ResourceManager.GetString("ObjectsDockVariables", resourceCulture);
            }
        }
        
        public static string ObjectsDockZones {
            get {
                return ResourceManager.GetString("ObjectsDockZones", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string PropertiesDialogTitle {
            get {
                return ResourceManager.GetString("PropertiesDialogTitle", resourceCulture);
            }
        }
        
        public static string PropertiesDockTitle {
            get {
                return ResourceManager.GetString("PropertiesDockTitle", resourceCulture);
            }
        }
        
        public static string StartingLocationPlayAnywhere {
            get {
                return ResourceManager.GetString("StartingLocationPlayAnywhere", resourceCulture);
            }
        }
        
        public static string TargetNoImage {
            get {
                return ResourceManager.GetString("TargetNoImage", resourceCulture);
            }
        }
        
        public static string TaskListActive {
            get {
                return ResourceManager.GetString("TaskListActive", resourceCulture);
            }
        }
        
        public static string TaskListColActive {
            get {
                return ResourceManager.GetString("TaskListColActive", resourceCulture);
            }
        }
        
        public static string TaskListColComplete {
            get {
                return ResourceManager.GetString("TaskListColComplete", resourceCulture);
            }
        }
        
        public static string TaskListColDescription {
            get {
                return ResourceManager.GetString("TaskListColDescription", resourceCulture);
            }
        }
        
        public static string TaskListColImage {
            get {
                return ResourceManager.GetString("TaskListColImage", resourceCulture);
            }
        }
        
        public static string TaskListColName {
            get {
                return ResourceManager.GetString("TaskListColName", resourceCulture);
            }
        }
        
        public static string TaskListColVisible {
            get {
                return ResourceManager.GetString("TaskListColVisible", resourceCulture);
            }
        }
        
        public static string TaskListComplete {
            get {
                return ResourceManager.GetString("TaskListComplete", resourceCulture);
            }
        }
        
        public static string TaskListCorrectness {
            get {
                return ResourceManager.GetString("TaskListCorrectness", resourceCulture);
            }
        }
        
        public static string TaskListHidden {
            get {
                return ResourceManager.GetString("TaskListHidden", resourceCulture);
            }
        }
        
        public static string TaskListInactive {
            get {
                return ResourceManager.GetString("TaskListInactive", resourceCulture);
            }
        }
        
        public static string TaskListIncomplete {
            get {
                return ResourceManager.GetString("TaskListIncomplete", resourceCulture);
            }
        }
        
        public static string TaskListVisible {
            get {
                return ResourceManager.GetString("TaskListVisible", resourceCulture);
            }
        }
        
        public static string TimerListDescription {
            get {
                return ResourceManager.GetString("TimerListDescription", resourceCulture);
            }
        }
        
        public static string TimerListDuration {
            get {
                return ResourceManager.GetString("TimerListDuration", resourceCulture);
            }
        }
        
        public static string TimerListName {
            get {
                return ResourceManager.GetString("TimerListName", resourceCulture);
            }
        }
        
        public static string TimerListType {
            get {
                return ResourceManager.GetString("TimerListType", resourceCulture);
            }
        }
        
        public static string ValueExpressionFalse {
            get {
                return ResourceManager.GetString("ValueExpressionFalse", resourceCulture);
            }
        }
        
        public static string ValueExpressionNil {
            get {
                return ResourceManager.GetString("ValueExpressionNil", resourceCulture);
            }
        }
        
        public static string ValueExpressionNumber {
            get {
                return ResourceManager.GetString("ValueExpressionNumber", resourceCulture);
            }
        }
        
        public static string ValueExpressionString {
            get {
                return ResourceManager.GetString("ValueExpressionString", resourceCulture);
            }
        }
        
        public static string ValueExpressionTrue {
            get {
                return ResourceManager.GetString("ValueExpressionTrue", resourceCulture);
            }
        }
        
        public static string VariableListDescription {
            get {
                return ResourceManager.GetString("VariableListDescription", resourceCulture);
            }
        }
        
        public static string VariableListName {
            get {
                return ResourceManager.GetString("VariableListName", resourceCulture);
            }
        }
        
        public static string VariableListType {
            get {
                return ResourceManager.GetString("VariableListType", resourceCulture);
            }
        }
        
        public static string VariableListValue {
            get {
                return ResourceManager.GetString("VariableListValue", resourceCulture);
            }
        }
        
        public static string WigoCommands {
            get {
                return ResourceManager.GetString("WigoCommands", resourceCulture);
            }
        }
        
        public static string ZoneListActive {
            get {
                return ResourceManager.GetString("ZoneListActive", resourceCulture);
            }
        }
        
        public static string ZoneListColActive {
            get {
                return ResourceManager.GetString("ZoneListColActive", resourceCulture);
            }
        }
        
        public static string ZoneListColDescription {
            get {
                return ResourceManager.GetString("ZoneListColDescription", resourceCulture);
            }
        }
        
        public static string ZoneListColImage {
            get {
                return ResourceManager.GetString("ZoneListColImage", resourceCulture);
            }
        }
        
        public static string ZoneListColName {
            get {
                return ResourceManager.GetString("ZoneListColName", resourceCulture);
            }
        }
        
        public static string ZoneListColVisible {
            get {
                return ResourceManager.GetString("ZoneListColVisible", resourceCulture);
            }
        }
        
        public static string ZoneListDistanceAlways {
            get {
                return ResourceManager.GetString("ZoneListDistanceAlways", resourceCulture);
            }
        }
        
        public static string ZoneListHidden {
            get {
                return ResourceManager.GetString("ZoneListHidden", resourceCulture);
            }
        }
        
        public static string ZoneListInactive {
            get {
                return ResourceManager.GetString("ZoneListInactive", resourceCulture);
            }
        }
        
        public static string ZoneListInProximity {
            get {
                return ResourceManager.GetString("ZoneListInProximity", resourceCulture);
            }
        }
        
        public static string ZoneListInRange {
            get {
                return ResourceManager.GetString("ZoneListInRange", resourceCulture);
            }
        }
        
        public static string ZoneListVisible {
            get {
                return ResourceManager.GetString("ZoneListVisible", resourceCulture);
            }
        }
        
        public static string ZonePointsDialogCenter {
            get {
                return ResourceManager.GetString("ZonePointsDialogCenter", resourceCulture);
            }
        }
        
        public static string ZonePointsDialogCenterZones {
            get {
                return ResourceManager.GetString("ZonePointsDialogCenterZones", resourceCulture);
            }
        }
        
        public static string ZonePointsDialogOtherZones {
            get {
                return ResourceManager.GetString("ZonePointsDialogOtherZones", resourceCulture);
            }
        }
        
        public static string ZonePointsDialogRemovePoints {
            get {
                return ResourceManager.GetString("ZonePointsDialogRemovePoints", resourceCulture);
            }
        }
        
        public static string ZonePointsDialogTitle {
            get {
                return ResourceManager.GetString("ZonePointsDialogTitle", resourceCulture);
            }
        }
        
        public static string ZonePointsEditorInvalidPoints {
            get {
                return ResourceManager.GetString("ZonePointsEditorInvalidPoints", resourceCulture);
            }
        }
        
        public static string ZonePointsEditorMapEdit {
            get {
                return ResourceManager.GetString("ZonePointsEditorMapEdit", resourceCulture);
            }
        }
    }
}
