/*
 * Two static helpers: one cuts text to a length limit ending in "...", the other saves an
 * XmlDocument as indented text through a memory stream.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace Common.Utilities
{
  /// <summary>
  /// Summary description for Utilities.
  /// </summary>
  public class Utilities
  {
    public static string GetSimplifiedString(string str, int maxLen)
    {
      if (str == null)
        return null;

      // Strings of four or fewer characters come back unchanged, even when longer than maxLen.
      if (str.Length <= 4)
        return str;

      if (str.Length <= maxLen)
        return str;

      StringBuilder sb = new StringBuilder();

      // Keeps maxLen-3 characters, so with "..." the result is exactly maxLen long: "abcdefgh"
      // with maxLen 6 gives "abc...".
      sb.Append(str.Substring(0,maxLen-3));
      sb.Append("...");
      return sb.ToString(); 
    }

    public static string XmlToString(XmlDocument xmlDoc)
    {
      MemoryStream ms = new MemoryStream();
      XmlTextWriter xmlw = new XmlTextWriter(ms, null );
      xmlw.Formatting = Formatting.Indented;
      xmlDoc.Save(xmlw);

      StreamReader sr = new StreamReader(ms, Encoding.UTF8);
      // Rewinds the stream the writer left at its end; without this ReadToEnd returns an empty
      // string.
      ms.Position = 0;
      string s =sr.ReadToEnd();
      sr.Close();
      ms.Close();

      return s;
    }
  }
}
