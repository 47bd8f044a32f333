/*
 * Describes one gallery shape: Zh and En names, a tooltip, a geometry string with a UseGeometry
 * flag, and image content held in two forms.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Threading.Tasks; using System.Windows; using System.Windows.Media; namespace Common.Gallery { public class ShapeInfo {
public string NameZh { get; set; }
public string NameEn { get; set; }
public string Tooltip { get; set; }
public string Geometry { get; set; }
public bool UseGeometry { get; set; }
public ImageSource Content { get; set; }
public string ContentBase64 { get; set; }
/// <summary>
/// Each argument is stored as given; nothing checks that contentBase64 and content match.
/// </summary>
public ShapeInfo(string nameZh, string nameEn, string tooltip, string geo, bool useGeometry, string contentBase64, ImageSource content){
NameZh = nameZh;
NameEn = nameEn;
Tooltip = tooltip;
Geometry = geo;
UseGeometry = useGeometry;
ContentBase64 = contentBase64;
Content = content;
}
}
}
