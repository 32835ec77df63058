/*
 * Receives files and encoded text entries to be packaged under given names.
 */
using System.Text;

namespace LorroRex.Urwigo.Wherigo
{
  public interface IWigoExportPackager
  {
    void PackageFile(string name, string filename);
    void PackageText(string name, string contents, Encoding encoding);
  }
}
