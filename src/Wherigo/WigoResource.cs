/*
 * Represents one media resource file, holding its filename and resource directives as WPF
 * dependency properties whose changes are reported to UndoManager. Both values are serialized
 * after the base object's data and read back in the same order. Validation checks that the file
 * exists relative to the cartridge. Export builds a Lua table with the file type, an exported
 * resource name and a list of directive strings. When the context has a packager, export also
 * hands it the file under that same name.
 */
using System.IO;
using System.Windows;
using System.Xml.Serialization;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo
{
  public sealed class WigoResource : WigoObjectBase
  {
    public static readonly DependencyProperty FilenameProperty =
      DependencyProperty.Register("Filename", typeof(string), typeof(WigoResource),
                                  new PropertyMetadata(null, UndoManager.DependencyPropertyChanged));

    public static readonly DependencyProperty DirectivesProperty =
      DependencyProperty.Register("Directives", typeof(WigoResourceDirectives), typeof(WigoResource),
                                  new PropertyMetadata(WigoResourceDirectives.None, UndoManager.DependencyPropertyChanged));

    public string Filename
    {
      get { return (string)GetValue(FilenameProperty); }
      set { SetValue(FilenameProperty, value); }
    }

    public WigoResourceDirectives Directives
    {
      get { return (WigoResourceDirectives)GetValue(DirectivesProperty); }
      set { SetValue(DirectivesProperty, value); }
    }

    #region XSerializable Members

    public override void XWrite(XSerializationInfo info)
    {
      base.XWrite(info);

      info.AddValue("Filename", Filename);
      info.AddValue("Directives", Directives);
    }

    public override void XRead(XSerializationInfo info)
    {
      base.XRead(info);
      
      Filename = info.GetValue<string>("Filename");
      Directives = info.GetValue<WigoResourceDirectives>("Directives");
    }

    #endregion
    #region Validation

    public override void Validate(WigoValidationContext context)
    {
      base.Validate(context);

      // The filename is resolved through the cartridge's GetRelativeFilename before the check. The
      // error is reported against Parent, the owning media, not the resource itself, with the
      // filename appended to the message.
      if (!File.Exists(context.Cartridge.GetRelativeFilename(Filename)))
        context.AddError(Parent, WherigoRes.Resource_FileNotFound + Filename);
    }

    #endregion

    #region Export

    public LuaTableConstructorExpression CreateLuaTableConstructor(WigoLuaExportContext context)
    {
      LuaTableConstructorExpression result = new LuaTableConstructorExpression();

      // Type is the extension without its dot: for "photo.jpg", GetExtension gives ".jpg" and
      // Substring(1) gives "jpg".
      result.Fields.Add(new LuaName("Type"), new LuaValueExpression(Path.GetExtension(Filename).Substring(1)));

      // The exported name is derived from the file name alone, with the directory dropped. The
      // same name is used both for packaging and for the Filename field, so the two stay in step.
      string resourceName = context.CreateResourceName(Path.GetFileName(Filename));

      if (context.Packager != null)
        context.Packager.PackageFile(resourceName, Filename);

      result.Fields.Add(new LuaName("Filename"), new LuaValueExpression(resourceName));

      LuaTableConstructorExpression directives = new LuaTableConstructorExpression();

      // Directives is a flag set, and only NoResize is mapped. It is added with a null key, so it
      // becomes a positional list entry such as { "NoResize" }. An empty directives table is still
      // written when no flag is set.
      if ((Directives & WigoResourceDirectives.NoResize) != 0)
        directives.Fields.Add(null, new LuaValueExpression("NoResize"));

      result.Fields.Add(new LuaName("Directives"), directives);

      return result;
    }

    #endregion
  }
}
