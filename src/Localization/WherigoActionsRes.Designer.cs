namespace LorroRex.Urwigo.Localization {
    /// <summary>
    ///   Action names, drop hints and validation messages of the diagram actions.
    /// </summary>
    // Strongly typed resource class in the form StronglyTypedResourceBuilder writes; its texts are in WherigoActionsRes.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class WherigoActionsRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal WherigoActionsRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroRex.Urwigo.Localization.WherigoActionsRes", typeof(WherigoActionsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add / subtract.
        /// </summary>
        public static string AddSubtract {
            get {
                return ResourceManager.GetString("AddSubtract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the variable to add to.
        /// </summary>
        public static string AddSubtract_ExpressionSet {
            get {
                return ResourceManager.GetString("AddSubtract_ExpressionSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only a number can be added to or subtracted from.
        /// </summary>
        public static string AddSubtract_Numeric {
            get {
                return ResourceManager.GetString("AddSubtract_Numeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to And.
        /// </summary>
        public static string AndExpressionAction {
            get {
                return ResourceManager.GetString("AndExpressionAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command target.
        /// </summary>
        public static string CommandTargetExpression {
            get {
                return ResourceManager.GetString("CommandTargetExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The command target can be used only in a command's event.
        /// </summary>
        public static string CommandTargetExpression_CmdOnly {
            get {
                return ResourceManager.GetString("CommandTargetExpression_CmdOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The compared object is not a target of the command.
        /// </summary>
        public static string CommandTargetExpression_NotTarget {
            get {
                return ResourceManager.GetString("CommandTargetExpression_NotTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compare.
        /// </summary>
        public static string CompareExpression {
            get {
                return ResourceManager.GetString("CompareExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set both sides of the comparison.
        /// </summary>
        public static string CompareExpression_LeftRight {
            get {
                return ResourceManager.GetString("CompareExpression_LeftRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to nil cannot be compared by size.
        /// </summary>
        public static string CompareExpression_NoNil {
            get {
                return ResourceManager.GetString("CompareExpression_NoNil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Texts are compared alphabetically, not as numbers.
        /// </summary>
        public static string CompareExpression_StringNotNumber {
            get {
                return ResourceManager.GetString("CompareExpression_StringNotNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Concatenate.
        /// </summary>
        public static string ConcatenateExpression {
            get {
                return ResourceManager.GetString("ConcatenateExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains.
        /// </summary>
        public static string ContainsExpression {
            get {
                return ResourceManager.GetString("ContainsExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set both the container and the object.
        /// </summary>
        public static string ContainsExpression_ContainerAndItem {
            get {
                return ResourceManager.GetString("ContainsExpression_ContainerAndItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dialog.
        /// </summary>
        public static string Dialog {
            get {
                return ResourceManager.GetString("Dialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dialog entry.
        /// </summary>
        public static string DialogEntry {
            get {
                return ResourceManager.GetString("DialogEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Button 2 has a text, but button 1 has none.
        /// </summary>
        public static string Dialog_Button12 {
            get {
                return ResourceManager.GetString("Dialog_Button12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do.
        /// </summary>
        public static string Do {
            get {
                return ResourceManager.GetString("Do", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is emulator.
        /// </summary>
        public static string EmulatorTestExpression {
            get {
                return ResourceManager.GetString("EmulatorTestExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag an expression here.
        /// </summary>
        public static string ExpressionContainer_DragExpressionHere {
            get {
                return ResourceManager.GetString("ExpressionContainer_DragExpressionHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the function to call.
        /// </summary>
        public static string FunctionAction_FunctionSet {
            get {
                return ResourceManager.GetString("FunctionAction_FunctionSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Call function.
        /// </summary>
        public static string FunctionCall {
            get {
                return ResourceManager.GetString("FunctionCall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag a function here.
        /// </summary>
        public static string FunctionCall_Function {
            get {
                return ResourceManager.GetString("FunctionCall_Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If / else.
        /// </summary>
        public static string IfElse {
            get {
                return ResourceManager.GetString("IfElse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Branch.
        /// </summary>
        public static string IfElseBranch {
            get {
                return ResourceManager.GetString("IfElseBranch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The condition is not a true/false value.
        /// </summary>
        public static string IfElseBranch_BooleanCondition {
            get {
                return ResourceManager.GetString("IfElseBranch_BooleanCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Else.
        /// </summary>
        public static string IfElseBranch_Else {
            get {
                return ResourceManager.GetString("IfElseBranch_Else", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If.
        /// </summary>
        public static string IfElseBranch_If {
            get {
                return ResourceManager.GetString("IfElseBranch_If", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only the last branch may have no condition.
        /// </summary>
        public static string IfElseBranch_MissingCondition {
            get {
                return ResourceManager.GetString("IfElseBranch_MissingCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get input.
        /// </summary>
        public static string Input {
            get {
                return ResourceManager.GetString("Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input answer.
        /// </summary>
        public static string InputAnswerExpression {
            get {
                return ResourceManager.GetString("InputAnswerExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The input answer can be used only in an input's event.
        /// </summary>
        public static string InputAnswerExpression_InputOnly {
            get {
                return ResourceManager.GetString("InputAnswerExpression_InputOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The answer is compared with a value that is not one of the input's choices, s....
        /// </summary>
        public static string InputAnswerExpression_NonExistingChoice_Equal {
            get {
                return ResourceManager.GetString("InputAnswerExpression_NonExistingChoice_Equal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The answer is compared with a value that is not one of the input's choices, s....
        /// </summary>
        public static string InputAnswerExpression_NonExistingChoice_NotEqual {
            get {
                return ResourceManager.GetString("InputAnswerExpression_NonExistingChoice_NotEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input error.
        /// </summary>
        public static string InputError {
            get {
                return ResourceManager.GetString("InputError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag an input here.
        /// </summary>
        public static string Input_DragInputHere {
            get {
                return ResourceManager.GetString("Input_DragInputHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the input to show.
        /// </summary>
        public static string Input_InputSet {
            get {
                return ResourceManager.GetString("Input_InputSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The text is not a text value.
        /// </summary>
        public static string MessageActionBase_InvalidText {
            get {
                return ResourceManager.GetString("MessageActionBase_InvalidText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the text of the message.
        /// </summary>
        public static string MessageActionBase_SetText {
            get {
                return ResourceManager.GetString("MessageActionBase_SetText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The text is too long; some players show at most 900 characters.
        /// </summary>
        public static string MessageActionBase_TooLong {
            get {
                return ResourceManager.GetString("MessageActionBase_TooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        public static string MessageBox {
            get {
                return ResourceManager.GetString("MessageBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message button.
        /// </summary>
        public static string MessageBoxButtonExpression {
            get {
                return ResourceManager.GetString("MessageBoxButtonExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The message button can be used only in the button action of a message or dialog.
        /// </summary>
        public static string MessageBoxButtonExpression_MessageOnly {
            get {
                return ResourceManager.GetString("MessageBoxButtonExpression_MessageOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Button 2 has a text, but button 1 has none.
        /// </summary>
        public static string MessageBox_Button12 {
            get {
                return ResourceManager.GetString("MessageBox_Button12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move.
        /// </summary>
        public static string Move {
            get {
                return ResourceManager.GetString("Move", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the object to move.
        /// </summary>
        public static string MoveAction_MovedSet {
            get {
                return ResourceManager.GetString("MoveAction_MovedSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nowhere.
        /// </summary>
        public static string Move_None {
            get {
                return ResourceManager.GetString("Move_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arithmetic.
        /// </summary>
        public static string NumericOpExpression {
            get {
                return ResourceManager.GetString("NumericOpExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Or.
        /// </summary>
        public static string OrExpression {
            get {
                return ResourceManager.GetString("OrExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Play sound.
        /// </summary>
        public static string PlayAudio {
            get {
                return ResourceManager.GetString("PlayAudio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag a sound here.
        /// </summary>
        public static string PlayAudio_DragSoundHere {
            get {
                return ResourceManager.GetString("PlayAudio_DragSoundHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The media is not a sound.
        /// </summary>
        public static string PlayAudio_MediumSound {
            get {
                return ResourceManager.GetString("PlayAudio_MediumSound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the sound to play.
        /// </summary>
        public static string PlayAudio_SoundSet {
            get {
                return ResourceManager.GetString("PlayAudio_SoundSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Random choice.
        /// </summary>
        public static string RandomChoice {
            get {
                return ResourceManager.GetString("RandomChoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choice.
        /// </summary>
        public static string RandomChoiceBranch {
            get {
                return ResourceManager.GetString("RandomChoiceBranch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Random number.
        /// </summary>
        public static string RandomExpression {
            get {
                return ResourceManager.GetString("RandomExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save and close game.
        /// </summary>
        public static string SaveCloseGame {
            get {
                return ResourceManager.GetString("SaveCloseGame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save game.
        /// </summary>
        public static string SaveGame {
            get {
                return ResourceManager.GetString("SaveGame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set.
        /// </summary>
        public static string Set {
            get {
                return ResourceManager.GetString("Set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value cannot be changed; it is read-only.
        /// </summary>
        public static string Set_LeftReadonly {
            get {
                return ResourceManager.GetString("Set_LeftReadonly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set both what to change and the new value.
        /// </summary>
        public static string Set_LeftRight {
            get {
                return ResourceManager.GetString("Set_LeftRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show details.
        /// </summary>
        public static string ShowDetailScreen {
            get {
                return ResourceManager.GetString("ShowDetailScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag an object here.
        /// </summary>
        public static string ShowDetailScreen_DragObjectHere {
            get {
                return ResourceManager.GetString("ShowDetailScreen_DragObjectHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the object whose details to show.
        /// </summary>
        public static string ShowDetailScreen_TargetSet {
            get {
                return ResourceManager.GetString("ShowDetailScreen_TargetSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show screen.
        /// </summary>
        public static string ShowScreen {
            get {
                return ResourceManager.GetString("ShowScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some players have problems showing the locations screen.
        /// </summary>
        public static string ShowScreenProblems {
            get {
                return ResourceManager.GetString("ShowScreenProblems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lua code.
        /// </summary>
        public static string Snippet {
            get {
                return ResourceManager.GetString("Snippet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lua expression.
        /// </summary>
        public static string SnippetExpression {
            get {
                return ResourceManager.GetString("SnippetExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write the Lua expression.
        /// </summary>
        public static string SnippetExpression_ExpressionSet {
            get {
                return ResourceManager.GetString("SnippetExpression_ExpressionSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write the Lua code.
        /// </summary>
        public static string Snippet_CodeSet {
            get {
                return ResourceManager.GetString("Snippet_CodeSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop sound.
        /// </summary>
        public static string StopAudio {
            get {
                return ResourceManager.GetString("StopAudio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string TimeExpressionAction {
            get {
                return ResourceManager.GetString("TimeExpressionAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag a timer here.
        /// </summary>
        public static string TimerActionBase {
            get {
                return ResourceManager.GetString("TimerActionBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the timer.
        /// </summary>
        public static string TimerActionBase_TimerSet {
            get {
                return ResourceManager.GetString("TimerActionBase_TimerSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start timer.
        /// </summary>
        public static string TimerStart {
            get {
                return ResourceManager.GetString("TimerStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop timer.
        /// </summary>
        public static string TimerStop {
            get {
                return ResourceManager.GetString("TimerStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string ValueExpression {
            get {
                return ResourceManager.GetString("ValueExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distance to zone.
        /// </summary>
        public static string ZoneDistanceExpression {
            get {
                return ResourceManager.GetString("ZoneDistanceExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag a zone here.
        /// </summary>
        public static string ZoneDistanceExpression_DragZoneHere {
            get {
                return ResourceManager.GetString("ZoneDistanceExpression_DragZoneHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the zone.
        /// </summary>
        public static string ZoneDistanceExpression_ZoneSet {
            get {
                return ResourceManager.GetString("ZoneDistanceExpression_ZoneSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add at least one expression.
        /// </summary>
        public static string _AtLeastOneExpression {
            get {
                return ResourceManager.GetString("_AtLeastOneExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add at least two expressions.
        /// </summary>
        public static string _AtLeastTwoExpressions {
            get {
                return ResourceManager.GetString("_AtLeastTwoExpressions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expression is not a true/false value.
        /// </summary>
        public static string _BooleanConvertible {
            get {
                return ResourceManager.GetString("_BooleanConvertible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expression cannot be converted to a number.
        /// </summary>
        public static string _NumberConvertible {
            get {
                return ResourceManager.GetString("_NumberConvertible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expression is not a number.
        /// </summary>
        public static string _NumberStrict {
            get {
                return ResourceManager.GetString("_NumberStrict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The right side is not a true/false value.
        /// </summary>
        public static string _RightBooleanConvertible {
            get {
                return ResourceManager.GetString("_RightBooleanConvertible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The right side cannot be converted to the type of the left side.
        /// </summary>
        public static string _RightLeftConvertible {
            get {
                return ResourceManager.GetString("_RightLeftConvertible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The right side cannot be converted to a number.
        /// </summary>
        public static string _RightNumberConvertible {
            get {
                return ResourceManager.GetString("_RightNumberConvertible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The right side cannot be converted to a text.
        /// </summary>
        public static string _RightStringConvertible {
            get {
                return ResourceManager.GetString("_RightStringConvertible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expression cannot be converted to a text.
        /// </summary>
        public static string _StringConvertible {
            get {
                return ResourceManager.GetString("_StringConvertible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A window shown earlier in this event will be covered by this one.
        /// </summary>
        public static string _WindowOverlap {
            get {
                return ResourceManager.GetString("_WindowOverlap", resourceCulture);
            }
        }
    }
}
