/*
 * Diagram action that holds free text and exports it as Lua comments. The text passes through the
 * export context's string processing and is split into lines, and each line becomes its own
 * comment statement. It serializes only its Value along with the base state.
 */
using System.Windows;
using System.Windows.Controls;
using LorroRex.Diagrams;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.LuaParser.Dom;
using System.IO;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public class CommentAction : WigoActionBase, IStatementAction
    {
        public static readonly DependencyProperty ValueProperty;

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        static CommentAction()
        {
            ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(CommentAction), new PropertyMetadata(null));

            NamePropertyKey.OverrideMetadata(typeof(CommentAction), new PropertyMetadata(WherigoActionsRes.Comment));
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);

            info.AddValue<string>("Value", Value);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);

            Value = info.GetValue<string>("Value");
        }

        public void LuaExport(WigoLuaExportContext context)
        {
            // The text "a\nb" gives two comment statements, "a" and "b". Text with no lines gives
            // no statements at all.
            using (var sr = new StringReader(context.ProcessString(Value)))
            {
                while (true)
                {
                    string s = sr.ReadLine();
                    if (s == null)
                        break;

                    context.Statements.Add(new LuaMultilineComment() { Text = s });
                }
            }
        }
    }
}
