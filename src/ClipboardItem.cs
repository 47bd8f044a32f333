/*
 * Serializable record pairing a name with a diagram string, both set by the constructor and
 * publicly writable.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Threading.Tasks; namespace Common.Clipboard { [Serializable] public class ClipboardItem {
public string Name { get; set; }
public string DiagramString { get; set; }
public ClipboardItem(string name, string diaStr){
Name = name;
DiagramString = diaStr;
}
 }
}
