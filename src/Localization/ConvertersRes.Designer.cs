namespace LorroRex.Urwigo.Localization {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class ConvertersRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ConvertersRes() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroRex.Urwigo.Localization.ConvertersRes", typeof(ConvertersRes).Assembly);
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
        
        public static string CompareExpressionOperator_Equals {
            get {
                return ResourceManager.GetString("CompareExpressionOperator_Equals", resourceCulture);
            }
        }
        
        public static string CompareExpressionOperator_GreaterThan {
            get {
                return ResourceManager.GetString("CompareExpressionOperator_GreaterThan", resourceCulture);
            }
        }
        
        public static string CompareExpressionOperator_GreaterEqual {
            get {
                return ResourceManager.GetString("CompareExpressionOperator_GreaterEqual", resourceCulture);
            }
        }
        
        public static string CompareExpressionOperator_LessEqual {
            get {
                return ResourceManager.GetString("CompareExpressionOperator_LessEqual", resourceCulture);
            }
        }
        
        public static string CompareExpressionOperator_LessThan {
            get {
                return ResourceManager.GetString("CompareExpressionOperator_LessThan", resourceCulture);
            }
        }
        
        public static string CompareExpressionOperator_NotEqual {
            get {
                return ResourceManager.GetString("CompareExpressionOperator_NotEqual", resourceCulture);
            }
        }
        
        public static string ContainsExpressionMode_Contains {
            get {
                return ResourceManager.GetString("ContainsExpressionMode_Contains", resourceCulture);
            }
        }
        
        public static string ContainsExpressionMode_NotContains {
            get {
                return ResourceManager.GetString("ContainsExpressionMode_NotContains", resourceCulture);
            }
        }
        
        public static string ListCharacters {
            get {
                return ResourceManager.GetString("ListCharacters", resourceCulture);
            }
        }
        
        public static string ListInputs {
            get {
                return ResourceManager.GetString("ListInputs", resourceCulture);
            }
        }
        
        public static string ListItems {
            get {
                return ResourceManager.GetString("ListItems", resourceCulture);
            }
        }
        
        public static string ListMedia {
            get {
                return ResourceManager.GetString("ListMedia", resourceCulture);
            }
        }
        
        public static string ListTasks {
            get {
                return ResourceManager.GetString("ListTasks", resourceCulture);
            }
        }
        
        public static string ListTimers {
            get {
                return ResourceManager.GetString("ListTimers", resourceCulture);
            }
        }
        
        public static string ListVariables {
            get {
                return ResourceManager.GetString("ListVariables", resourceCulture);
            }
        }
        
        public static string ListZones {
            get {
                return ResourceManager.GetString("ListZones", resourceCulture);
            }
        }
        
        public static string NumericOpRound_Down {
            get {
                return ResourceManager.GetString("NumericOpRound_Down", resourceCulture);
            }
        }
        
        public static string NumericOpRound_None {
            get {
                return ResourceManager.GetString("NumericOpRound_None", resourceCulture);
            }
        }
        
        public static string NumericOpRound_Round {
            get {
                return ResourceManager.GetString("NumericOpRound_Round", resourceCulture);
            }
        }
        
        public static string NumericOpRound_Up {
            get {
                return ResourceManager.GetString("NumericOpRound_Up", resourceCulture);
            }
        }
        
        public static string NumericOpTypeAdd {
            get {
                return ResourceManager.GetString("NumericOpTypeAdd", resourceCulture);
            }
        }
        
        public static string NumericOpTypeDivide {
            get {
                return ResourceManager.GetString("NumericOpTypeDivide", resourceCulture);
            }
        }
        
        public static string NumericOpTypeExponentiate {
            get {
                return ResourceManager.GetString("NumericOpTypeExponentiate", resourceCulture);
            }
        }
        
        public static string NumericOpTypeModulo {
            get {
                return ResourceManager.GetString("NumericOpTypeModulo", resourceCulture);
            }
        }
        
        public static string NumericOpTypeMultiply {
            get {
                return ResourceManager.GetString("NumericOpTypeMultiply", resourceCulture);
            }
        }
        
        public static string NumericOpTypeSubtract {
            get {
                return ResourceManager.GetString("NumericOpTypeSubtract", resourceCulture);
            }
        }
        
        public static string ValueExpressionValue_False {
            get {
                return ResourceManager.GetString("ValueExpressionValue_False", resourceCulture);
            }
        }
        
        public static string ValueExpressionValue_Nil {
            get {
                return ResourceManager.GetString("ValueExpressionValue_Nil", resourceCulture);
            }
        }
        
        public static string ValueExpressionValue_True {
            get {
                return ResourceManager.GetString("ValueExpressionValue_True", resourceCulture);
            }
        }
        
        public static string WigoActivityType_Fiction {
            get {
                return ResourceManager.GetString("WigoActivityType_Fiction", resourceCulture);
            }
        }
        
        public static string WigoActivityType_Geocache {
            get {
                return ResourceManager.GetString("WigoActivityType_Geocache", resourceCulture);
            }
        }
        
        public static string WigoActivityType_Guide {
            get {
                return ResourceManager.GetString("WigoActivityType_Guide", resourceCulture);
            }
        }
        
        public static string WigoActivityType_Puzzle {
            get {
                return ResourceManager.GetString("WigoActivityType_Puzzle", resourceCulture);
            }
        }
        
        public static string WigoCharacterGender_Female {
            get {
                return ResourceManager.GetString("WigoCharacterGender_Female", resourceCulture);
            }
        }
        
        public static string WigoCharacterGender_It {
            get {
                return ResourceManager.GetString("WigoCharacterGender_It", resourceCulture);
            }
        }
        
        public static string WigoCharacterGender_Male {
            get {
                return ResourceManager.GetString("WigoCharacterGender_Male", resourceCulture);
            }
        }
        
        public static string WigoCommandTargets_AllObjects {
            get {
                return ResourceManager.GetString("WigoCommandTargets_AllObjects", resourceCulture);
            }
        }
        
        public static string WigoCommandTargets_List {
            get {
                return ResourceManager.GetString("WigoCommandTargets_List", resourceCulture);
            }
        }
        
        public static string WigoCommandTargets_None {
            get {
                return ResourceManager.GetString("WigoCommandTargets_None", resourceCulture);
            }
        }
        
        public static string WigoDistanceUnit_Feet {
            get {
                return ResourceManager.GetString("WigoDistanceUnit_Feet", resourceCulture);
            }
        }
        
        public static string WigoDistanceUnit_Kilometers {
            get {
                return ResourceManager.GetString("WigoDistanceUnit_Kilometers", resourceCulture);
            }
        }
        
        public static string WigoDistanceUnit_Meters {
            get {
                return ResourceManager.GetString("WigoDistanceUnit_Meters", resourceCulture);
            }
        }
        
        public static string WigoDistanceUnit_Miles {
            get {
                return ResourceManager.GetString("WigoDistanceUnit_Miles", resourceCulture);
            }
        }
        
        public static string WigoDistanceUnit_NauticalMiles {
            get {
                return ResourceManager.GetString("WigoDistanceUnit_NauticalMiles", resourceCulture);
            }
        }
        
        public static string WigoMediaType_Audio {
            get {
                return ResourceManager.GetString("WigoMediaType_Audio", resourceCulture);
            }
        }
        
        public static string WigoInputType_Choice {
            get {
                return ResourceManager.GetString("WigoInputType_Choice", resourceCulture);
            }
        }
        
        public static string WigoMediaType_Image {
            get {
                return ResourceManager.GetString("WigoMediaType_Image", resourceCulture);
            }
        }
        
        public static string WigoInputType_Number {
            get {
                return ResourceManager.GetString("WigoInputType_Number", resourceCulture);
            }
        }
        
        public static string WigoInputType_Text {
            get {
                return ResourceManager.GetString("WigoInputType_Text", resourceCulture);
            }
        }
        
        public static string WigoInputType_TrueFalse {
            get {
                return ResourceManager.GetString("WigoInputType_TrueFalse", resourceCulture);
            }
        }
        
        public static string WigoMessageBoxButton_Button1 {
            get {
                return ResourceManager.GetString("WigoMessageBoxButton_Button1", resourceCulture);
            }
        }
        
        public static string WigoMessageBoxButton_Button2 {
            get {
                return ResourceManager.GetString("WigoMessageBoxButton_Button2", resourceCulture);
            }
        }
        
        public static string WigoMessageBoxButton_Cancel {
            get {
                return ResourceManager.GetString("WigoMessageBoxButton_Cancel", resourceCulture);
            }
        }
        
        public static string WigoScreen_Inventory {
            get {
                return ResourceManager.GetString("WigoScreen_Inventory", resourceCulture);
            }
        }
        
        public static string WigoScreen_Item {
            get {
                return ResourceManager.GetString("WigoScreen_Item", resourceCulture);
            }
        }
        
        public static string WigoScreen_Location {
            get {
                return ResourceManager.GetString("WigoScreen_Location", resourceCulture);
            }
        }
        
        public static string WigoScreen_Main {
            get {
                return ResourceManager.GetString("WigoScreen_Main", resourceCulture);
            }
        }
        
        public static string WigoScreen_Task {
            get {
                return ResourceManager.GetString("WigoScreen_Task", resourceCulture);
            }
        }
        
        public static string WigoTaskCorrectness_Correct {
            get {
                return ResourceManager.GetString("WigoTaskCorrectness_Correct", resourceCulture);
            }
        }
        
        public static string WigoTaskCorrectness_None {
            get {
                return ResourceManager.GetString("WigoTaskCorrectness_None", resourceCulture);
            }
        }
        
        public static string WigoTaskCorrectness_NotCorrect {
            get {
                return ResourceManager.GetString("WigoTaskCorrectness_NotCorrect", resourceCulture);
            }
        }
        
        public static string WigoTimerType_Countdown {
            get {
                return ResourceManager.GetString("WigoTimerType_Countdown", resourceCulture);
            }
        }
        
        public static string WigoTimerType_Interval {
            get {
                return ResourceManager.GetString("WigoTimerType_Interval", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_Day {
            get {
                return ResourceManager.GetString("WigoTimeValue_Day", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_DayInWeek {
            get {
                return ResourceManager.GetString("WigoTimeValue_DayInWeek", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_DayInYear {
            get {
                return ResourceManager.GetString("WigoTimeValue_DayInYear", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_Hour {
            get {
                return ResourceManager.GetString("WigoTimeValue_Hour", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_HourInMonth {
            get {
                return ResourceManager.GetString("WigoTimeValue_HourInMonth", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_HourInWeek {
            get {
                return ResourceManager.GetString("WigoTimeValue_HourInWeek", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_HourInYear {
            get {
                return ResourceManager.GetString("WigoTimeValue_HourInYear", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_Minute {
            get {
                return ResourceManager.GetString("WigoTimeValue_Minute", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_MinuteInDay {
            get {
                return ResourceManager.GetString("WigoTimeValue_MinuteInDay", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_MinuteInMonth {
            get {
                return ResourceManager.GetString("WigoTimeValue_MinuteInMonth", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_MinuteInWeek {
            get {
                return ResourceManager.GetString("WigoTimeValue_MinuteInWeek", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_MinuteInYear {
            get {
                return ResourceManager.GetString("WigoTimeValue_MinuteInYear", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_Month {
            get {
                return ResourceManager.GetString("WigoTimeValue_Month", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_Second {
            get {
                return ResourceManager.GetString("WigoTimeValue_Second", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_SecondInDay {
            get {
                return ResourceManager.GetString("WigoTimeValue_SecondInDay", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_SecondInHour {
            get {
                return ResourceManager.GetString("WigoTimeValue_SecondInHour", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_SecondInMonth {
            get {
                return ResourceManager.GetString("WigoTimeValue_SecondInMonth", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_SecondInWeek {
            get {
                return ResourceManager.GetString("WigoTimeValue_SecondInWeek", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_SecondInYear {
            get {
                return ResourceManager.GetString("WigoTimeValue_SecondInYear", resourceCulture);
            }
        }
        
        public static string WigoTimeValue_Year {
            get {
                return ResourceManager.GetString("WigoTimeValue_Year", resourceCulture);
            }
        }
        
        public static string WigoVariableType_Flag {
            get {
                return ResourceManager.GetString("WigoVariableType_Flag", resourceCulture);
            }
        }
        
        public static string WigoVariableType_Number {
            get {
                return ResourceManager.GetString("WigoVariableType_Number", resourceCulture);
            }
        }
        
        public static string WigoVariableType_String {
            get {
                return ResourceManager.GetString("WigoVariableType_String", resourceCulture);
            }
        }
        
        public static string WigoZoneDistance_Distant {
            get {
                return ResourceManager.GetString("WigoZoneDistance_Distant", resourceCulture);
            }
        }
        
        public static string WigoZoneDistance_Inside {
            get {
                return ResourceManager.GetString("WigoZoneDistance_Inside", resourceCulture);
            }
        }
        
        public static string WigoZoneDistance_NotInRange {
            get {
                return ResourceManager.GetString("WigoZoneDistance_NotInRange", resourceCulture);
            }
        }
        
        public static string WigoZoneDistance_Proximity {
            get {
                return ResourceManager.GetString("WigoZoneDistance_Proximity", resourceCulture);
            }
        }
        
        public static string WigoZoneDistance_Value {
            get {
                return ResourceManager.GetString("WigoZoneDistance_Value", resourceCulture);
            }
        }
        
        public static string WigoZoneShowObjects_Always {
            get {
                return ResourceManager.GetString("WigoZoneShowObjects_Always", resourceCulture);
            }
        }
        
        public static string WigoZoneShowObjects_Never {
            get {
                return ResourceManager.GetString("WigoZoneShowObjects_Never", resourceCulture);
            }
        }
        
        public static string WigoZoneShowObjects_OnEnter {
            get {
                return ResourceManager.GetString("WigoZoneShowObjects_OnEnter", resourceCulture);
            }
        }
        
        public static string WigoZoneShowObjects_OnProximity {
            get {
                return ResourceManager.GetString("WigoZoneShowObjects_OnProximity", resourceCulture);
            }
        }
    }
}
