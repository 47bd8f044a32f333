using System;

namespace Common
{
    /// <summary>
    /// Names of the shape file elements and the texts that the library shares.
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// A Metro Studio XamlShape file: &lt;Root&gt;&lt;Group&gt;&lt;Canvas XamlShape="..."/&gt;&lt;/Group&gt;&lt;/Root&gt;.
        /// </summary>
        public const string GalleryShapeNodeElementRoot = "Root";
        public const string GalleryShapeNodeElementGroup = "Group";
        public const string GalleryShapeNodeElementCanvas = "Canvas";
        public const string GalleryShapeNodeElementCanvasAttributeXamlShape = "XamlShape";

        /// <summary>
        /// Element names of an SVG-converted XAML document, upper case as they are compared.
        /// </summary>
        public const string SvgXamlShapeElementCanvas = "CANVAS";
        public const string SvgXamlShapeElementDrawingGroup = "DRAWINGGROUP";
        public const string SvgXamlShapeElementGroup = "TXG:GROUP";
        public const string SvgXamlShapeElementGeometryDrawing = "TXG:GEOMETRYDRAWING";
        public const string SvgXamlShapeElementGeometryDrawingPathGeometry = "TXG:GEOMETRYDRAWING.GEOMETRY";
        public const string SvgXamlShapeElementGeometryDrawingPathGeometryFigures = "TXG:PATHGEOMETRY";

        /// <summary>
        /// Attribute names of an SVG-converted XAML document, compared as they are written.
        /// </summary>
        public const string SvgXamlShapeElementGroupAttributeTransform = "Transform";
        public const string SvgXamlShapeElementGeometryDrawingAttributeData = "Geometry";
        public const string SvgXamlShapeElementGeometryDrawingPathGeometryFiguresAttributes = "Figures";

        public const string SvgXamlShapeElementCanvasNotFoundError = "Canvas not found in the SVG XAML document";
        public const string SvgXamlShapeElementDrawingGroupNotFoundError = "DrawingGroup not found in the SVG XAML document";

        /// <summary>
        /// Flattening tolerance of the merged SVG outline, the standard tolerance of WPF geometry.
        /// </summary>
        public const double ToleranceOfSvg2Xaml = 0.25;

        public const string InvalidImageFilePrefix = "Invalid image file: ";

        /// <summary>
        /// The OS line of the error report.
        /// </summary>
        public static string GetOSVersion()
        {
            return Environment.OSVersion.VersionString;
        }
    }
}
