/*
 * Statement action that plays a media object. It owns one object-expression slot restricted to
 * WigoMedia and reports errors when that slot is empty, disabled or holds non-audio media. It
 * saves the slot's content under its own key and exports a Wherigo.PlayAudio call.
 */
using System.Windows;
using System.Windows.Controls;
using LorroRex.Urwigo.Localization;
using LorroRex.LuaParser.Dom;
using LorroRex.LuaParser;
using LorroRex.Serialization;
using LorroRex.Diagrams;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public class PlayAudioAction : WigoActionBase, IStatementAction
    {
        /// <summary>
        /// The slot is registered read-only: it is created once in the constructor, and afterwards
        /// only its Content changes.
        /// </summary>
        private static readonly DependencyPropertyKey SoundPropertyKey = DependencyProperty.RegisterReadOnly("Sound", typeof(ObjectExpressionContainerAction<WigoMedia>), typeof(PlayAudioAction), new PropertyMetadata(null));

        public static readonly DependencyProperty SoundProperty = SoundPropertyKey.DependencyProperty;

        public ObjectExpressionContainerAction<WigoMedia> Sound
        {
            get { return (ObjectExpressionContainerAction<WigoMedia>)GetValue(SoundProperty); }
            private set { SetValue(SoundPropertyKey, value); }
        }

        static PlayAudioAction()
        {
            ActionBase.NamePropertyKey.OverrideMetadata(typeof(PlayAudioAction), new PropertyMetadata(WherigoActionsRes.PlayAudio));
        }

        public PlayAudioAction()
        {
            Sound = new ObjectExpressionContainerAction<WigoMedia>(this, WherigoActionsRes.PlayAudio_DragSoundHere);
        }

        protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);

            // Target is read only after HasEnabledContent confirms a child, and the slot's type
            // check means that child targets a WigoMedia.
            if (!Sound.HasEnabledContent)
                validationErrors.Add(WherigoActionsRes.PlayAudio_SoundSet);
            else if (Sound.Target.Type != WigoMediaType.Audio)
                validationErrors.Add(WherigoActionsRes.PlayAudio_MediumSound);
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue<IExpressionAction>("SoundContent", Sound.Content);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            // Assigning Content goes through the slot's change callback, so a loaded expression
            // that does not target a WigoMedia throws.
            Sound.Content = info.GetValue<IExpressionAction>("SoundContent");
        }

        public void LuaExport(WigoLuaExportContext context)
        {
            // Passes the name the export context gives the media object, producing
            // Wherigo.PlayAudio(name).
            context.Statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("PlayAudio")), null, context.GetName(Sound.Target))));
        }
    }
}
