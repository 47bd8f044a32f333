/*
 * Holds a gallery's names, authors, date and growing ShapeInfo list, and builds a display label
 * whose name and author fields follow the current thread's culture.
 */
using System; using System.Collections.Generic; namespace Common.Gallery { public class Gallery {
public bool IsSystemGallery { get; set; }
public string NameZh { get; set; }
public string NameEn { get; set; }
public string AuthorZh { get; set; }
public string AuthorEn { get; set; }
public string Date { get; set; }
public List<ShapeInfo> Shapes { get; set; }
public Gallery(){
// Starting with an empty list lets AddShape append without a null check, unless Shapes is later
// set to null.
Shapes = new List<ShapeInfo>();
}
 public void AddShape(ShapeInfo s) { Shapes.Add(s); } public override String ToString() {
// Only the culture name is upper-cased, so the resource string must hold the upper-case form to
// match; on a match the Zh fields are used.
if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToUpper().Equals(GetResourceString(3592))) {
return string.Concat(new string[] { NameZh, GetResourceString(3716), AuthorZh, GetResourceString(3730), Date, GetResourceString(3740) });
}
// Every other culture uses the En fields; string.Concat treats any null field as empty.
return string.Concat(new string[] { NameEn, GetResourceString(3716), AuthorEn, GetResourceString(3730), Date, GetResourceString(3740) });
}
private static string GetResourceString(int id) {
return (string)global::Resources.ResourceTable.Vv8XjNQx8L(id);
}
}
}
