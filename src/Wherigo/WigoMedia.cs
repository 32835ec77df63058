using System;
using System.IO;
using System.Linq;
using System.Windows;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Represents a media of the cartridge: an image, a sound or a text with its resource files.
    /// </summary>
    public class WigoMedia : WigoObject
    {
        /// <summary>
        /// Identifies the Type dependency property.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(WigoMediaType), typeof(WigoMedia), new PropertyMetadata(WigoMediaType.Image, UndoManager.DependencyPropertyChanged));

        /// <summary>
        /// Identifies the AltText dependency property.
        /// </summary>
        public static readonly DependencyProperty AltTextProperty = DependencyProperty.Register("AltText", typeof(string), typeof(WigoMedia), new PropertyMetadata(null, UndoManager.DependencyPropertyChanged));

        /// <summary>
        /// Created once in the constructor with this media as owner and never replaced.
        /// </summary>
        private WigoResourceCollection m_resources;

        /// <summary>
        /// Creates a new media with no resources.
        /// </summary>
        public WigoMedia()
        {
            m_resources = new WigoResourceCollection(this);
        }

        /// <summary>
        /// Gets or sets the type of the media.
        /// </summary>
        public WigoMediaType Type
        {
            get { return (WigoMediaType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text shown by players that cannot show the media.
        /// </summary>
        public string AltText
        {
            get { return (string)GetValue(AltTextProperty); }
            set { SetValue(AltTextProperty, value); }
        }

        /// <summary>
        /// Gets the resource files of the media, one for each kind of device.
        /// </summary>
        public WigoResourceCollection Resources
        {
            get { return m_resources; }
        }

        /// <summary>
        /// Gets the media type of a file from its extension, or null when the extension is unknown.
        /// </summary>
        /// <param name="filename">Name of the resource file.</param>
        public static WigoMediaType? GetMediaType(string filename)
        {
            // The extension is matched case-insensitively. A null or extension-less name gives ""
            // and so returns null.
            switch ((Path.GetExtension(filename) ?? "").ToLowerInvariant())
            {
                case ".bmp":
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".gif":
                    return WigoMediaType.Image;
                case ".wav":
                case ".mp3":
                case ".fdl":
                    return WigoMediaType.Audio;
                case ".txt":
                    return WigoMediaType.Text;
                default:
                    return null;
            }
        }

        public override void Validate(WigoValidationContext context)
        {
            base.Validate(context);
            // Resource checks run after the base object's checks.
            m_resources.Validate(context);
        }

        protected override void OnRemoved()
        {
            // Removes from the last entry. Each Remove must take the resource out of the
            // collection, or this loop never ends. Resources go before the media itself.
            while (m_resources.Count != 0)
                m_resources[m_resources.Count - 1].Remove();
            base.OnRemoved();
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue("Type", Type);
            info.AddValue("AltText", AltText);
            info.AddValues("Resources", m_resources);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            Type = info.GetValue<WigoMediaType>("Type");
            AltText = info.GetValue<string>("AltText");
            // AddRange appends, so XRead expects a freshly constructed media.
            m_resources.AddRange(info.GetValues("Resources"));
        }

        public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
        {
            base.LuaExport(phase, context);

            switch (phase)
            {
                case WigoLuaExportPhase.Declaration:
                    // Declared as Wherigo.ZMedia with the cartridge identifier; its content is set
                    // in the next phase.
                    context.AddConstructor(this,
                        new LuaFunctionCallExpression(
                            new LuaMemberExpression(new LuaName("Wherigo"), new LuaName("ZMedia")),
                            null,
                            context.CartridgeIdentifier));
                    break;

                case WigoLuaExportPhase.Content:
                    // Null alt text is written as "", never as nil.
                    context.AddSetProperty(this, "AltText", context.GetValue(AltText ?? ""));
                    // The Resources table keeps the collection's order, with one table constructor
                    // per resource.
                    context.AddSetProperty(this, "Resources", new LuaTableConstructorExpression(
                        m_resources.Select(x => x.CreateLuaTableConstructor(context))));
                    break;
            }
        }
    }
}
