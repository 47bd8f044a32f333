/*
 * Turns shape files into strings. One path reads a fixed root, group and canvas element chain from
 * an XML file and returns a trimmed attribute. Another reads an image file whole and returns it as
 * Base64. The SVG path starts at GetSvgXamlShapeInfo, which calls GetXamlDrawingGroupsGeometries;
 * that finds the canvas and its drawing group and sends each group to GetGroupGeometry, which
 * recurses into subgroups and reads leaf drawings through GetGeometryOfGeometryDrawing. Element
 * names are upper-cased before comparison, so the name constants match only if they are upper
 * case.
 */
using System.Xml;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;
using System;
using System.IO;
using System.Runtime.CompilerServices;


namespace Common.Gallery
{
    public class GalleryShapeHelper
    {
        /// <summary>
        /// 获取Metro Studio导出的XamlShape文件中的XamlShape信息
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMetroStudioXamlShapeInfo(string filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A load failure (missing file, malformed XML) ends here with null. So does a missing
            // element in the chain, because the indexer then yields null and the next access
            // throws.
            try
            {
                xmlDoc.Load(filename);
                return xmlDoc[Consts.GalleryShapeNodeElementRoot][Consts.GalleryShapeNodeElementGroup][Consts.GalleryShapeNodeElementCanvas]
                    .Attributes[Consts.GalleryShapeNodeElementCanvasAttributeXamlShape].InnerText.Trim();
            }
            catch (Exception ex)
            {
                //文件数据格式错误
                return null;
            }
        }

        /// <summary>
        /// 获取图片文件的信息
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>Base64转码的流文件内容</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetImageShapeInfo(string filename)
        {
            string imageContent = null;
            try
            {
                // The whole file is read into memory. The cast to int limits it to files under 2
                // GB. The stream is closed on success and on failure.
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    //以打开的文件生成对应的二进制文件 
                    int fileLen = (int)fs.Length;
                    //读取当前文件数据并将当前文件指针向后移fileLen，从而到达了文件尾部
                    BinaryReader br = new BinaryReader(fs);
                    imageContent = Convert.ToBase64String(br.ReadBytes(fileLen));
                    br.Close();
                }
            }
            catch (Exception ex)
            {
                // Any read failure, including a missing file or denied access, surfaces as this
                // one exception type. The message is the prefix plus the file name, and the
                // original exception is not attached.
                throw new Exception(Consts.InvalidImageFilePrefix + filename);
            }
            return imageContent;
        }

        /// <summary>
        /// 获取SVG->XamlShape文件中的XamlShape信息
        /// </summary>
        /// <param name="xmlXaml"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSvgXamlShapeInfo(XmlDocument xmlXaml)
        {
            string res;

            // Stays null when no groups produced geometry, which gives the empty-string result
            // below.
            PathGeometry pathGeoRes = null;

            List<Geometry> allSubGeo = GetXamlDrawingGroupsGeometries(xmlXaml);
            foreach (Geometry geo in allSubGeo)
            {
                if (pathGeoRes == null)
                {
                    // The first geometry is flattened, so its curves become line segments within
                    // the absolute tolerance. Later geometries are unioned onto it.
                    pathGeoRes = geo.GetFlattenedPathGeometry(
                        Consts.ToleranceOfSvg2Xaml, ToleranceType.Absolute);
                }
                else
                {
                    // Geometry.Combine returns a PathGeometry, so the cast holds. With groups A, B
                    // and C the fold runs flatten(A), then union(A, B), then union(that, C).
                    pathGeoRes = Geometry.Combine(pathGeoRes, geo, GeometryCombineMode.Union,
                        null, Consts.ToleranceOfSvg2Xaml, ToleranceType.Absolute) as PathGeometry;
                }
            }
            if (pathGeoRes != null)
            {
                // The figure collection's string form is path markup, and that string is what
                // callers receive.
                res = pathGeoRes.Figures.ToString();
            }
            else
            {
                res = "";
            }
            return res;
        }


        /// <summary>
        /// 将SVG->XamlShape中的DrawingGroup中的图形转换为Geometry类型
        /// </summary>
        /// <param name="xmlXaml"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Geometry> GetXamlDrawingGroupsGeometries(XmlDocument xmlXaml)
        {
            List<Geometry> geometries = new List<Geometry>();

            XmlNode nodeCanvas = null;
            // Only direct children of the document are searched, so the canvas has to be the root
            // element.
            foreach (object tempNode in xmlXaml.ChildNodes)
            {//XmlDocument
                if (tempNode is XmlNode && ((XmlNode)tempNode).Name.ToUpper().Equals(Consts.SvgXamlShapeElementCanvas))
                {
                    nodeCanvas = (XmlNode)tempNode;
                    break;
                }
            }
            if (nodeCanvas == null)
            {
                // A missing canvas or drawing group is an exception, not an empty result.
                throw new Exception(Consts.SvgXamlShapeElementCanvasNotFoundError);
            }
            XmlNode nodeDrawingGroup = null;
            // Only the first matching drawing group is used; any later ones are ignored.
            foreach (object tempNode in nodeCanvas.ChildNodes)
            {//XmlDocument
                if (tempNode is XmlNode && ((XmlNode)tempNode).Name.ToUpper().Equals(Consts.SvgXamlShapeElementDrawingGroup))
                {
                    nodeDrawingGroup = (XmlNode)tempNode;
                    break;
                }
            }
            if (nodeDrawingGroup == null)
            {
                throw new Exception(Consts.SvgXamlShapeElementDrawingGroupNotFoundError);
            }
            foreach (object tempNode in nodeDrawingGroup.ChildNodes)
            {
                if (tempNode is XmlNode && ((XmlNode)tempNode).Name.ToUpper().Equals(Consts.SvgXamlShapeElementGroup))
                {
                    Geometry tempGeometry = GetGroupGeometry((XmlNode)tempNode);
                    // Groups that yield nothing are dropped, so the list holds only non-null
                    // geometries.
                    if (tempGeometry != null)
                    {
                        geometries.Add(tempGeometry);
                    }
                }
            }

            return geometries;
        }



        /// <summary>
        /// 将SVG->XamlShape中txg:Gourp中的图形转换为Geometry类型
        /// </summary>
        /// <param name="groupNode"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Geometry GetGroupGeometry(XmlNode groupNode)
        {
            if (groupNode == null)
            {
                return null;
            }

            string strTransform;
            // A missing attribute makes the indexer return null, and the InnerText access then
            // throws. That throw is caught, so a missing transform simply means none.
            try
            {
                strTransform = groupNode.Attributes[Consts.SvgXamlShapeElementGroupAttributeTransform].InnerText;
            }
            catch (Exception ex)
            {
                strTransform = null;
            }

            List<Geometry> listAllGeometry = new List<Geometry>();
            foreach (object tempNode in groupNode.ChildNodes)
            {
                if (tempNode is XmlNode)
                {
                    XmlNode tempXmlNode = (XmlNode)tempNode;
                    //组内图形
                    if (tempXmlNode.Name.ToUpper().Equals(Consts.SvgXamlShapeElementGeometryDrawing))
                    {
                        Geometry tempGeometry = GetGeometryOfGeometryDrawing(tempXmlNode);
                        if (tempGeometry != null)
                        {
                            listAllGeometry.Add(tempGeometry);
                        }
                    }
                    //子组
                    else if (tempXmlNode.Name.ToUpper().Equals(Consts.SvgXamlShapeElementGroup))
                    {
                        Geometry tempGeometry = GetGroupGeometry(tempXmlNode);
                        if (tempGeometry != null)
                        {
                            listAllGeometry.Add(tempGeometry);
                        }
                    }
                }
            }

            // With a transform, the child geometries are appended as figures without being
            // unioned. The transform then applies to all of them together. The result is a
            // non-null PathGeometry even when the group has no children, and a malformed transform
            // string throws out of this method.
            if (strTransform != null)
            {
                PathGeometry group = new PathGeometry();
                foreach (Geometry tempGeometry in listAllGeometry)
                {
                    group.AddGeometry(tempGeometry);
                }
                group.Transform = Transform.Parse(strTransform);
                return group;
            }

            // Without a transform, the children are unioned one by one. For example, one child is
            // returned unchanged, and two children d1 and d2 give Combine(d1, d2). No children
            // gives null, which callers skip.
            Geometry iRet = null;
            foreach (Geometry tempGeometry in listAllGeometry)
            {
                if (iRet != null)
                {
                    iRet = Geometry.Combine(iRet, tempGeometry, GeometryCombineMode.Union, null,
                        Consts.ToleranceOfSvg2Xaml, ToleranceType.Absolute);
                }
                else
                {
                    iRet = tempGeometry;
                }
            }

            return iRet;
        }


        /// <summary>
        /// 将SVG->XamlShape中txg:Gourp中的txg:GeometryDrawing节点转换为Geometry类型
        /// </summary>
        /// <param name="geometryDrawingNode">txg:GeometryDrawing节点</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Geometry GetGeometryOfGeometryDrawing(XmlNode geometryDrawingNode)
        {
            if (geometryDrawingNode == null)
            {
                return null;
            }
            string strData;
            try
            {
                // As with the group transform, a missing data attribute ends up as null through
                // the caught exception.
                strData = geometryDrawingNode.Attributes[Consts.SvgXamlShapeElementGeometryDrawingAttributeData].InnerText;
            }
            catch (Exception ex)
            {
                strData = null;
            }

            Geometry geometryRet = null;
            //有的图形信息存在txg:GeometryDrawing的属性中，有的存在其节点的内部
            try
            {
                // When the data attribute is present, it wins and the child elements are never
                // examined.
                if (strData != null)
                {//属性中
                    geometryRet = Geometry.Parse(strData);
                    return geometryRet;
                }
                //节点内部
                foreach (object tempNode in geometryDrawingNode.ChildNodes)
                {//txg:GeometryDrawing
                    if (tempNode is XmlNode)
                    {
                        XmlNode tempXmlNode = (XmlNode)tempNode;
                        if (tempXmlNode.Name.ToUpper().Equals(Consts.SvgXamlShapeElementGeometryDrawingPathGeometry))
                        {//txg:GeometryDrawing,txg:GeometryDrawing.Geometry
                            // If several matching PathGeometry children exist, each one overwrites
                            // geometryRet, so the last one is returned.
                            foreach (object nodeInPathGeo in tempXmlNode.ChildNodes)
                            {
                                if (nodeInPathGeo is XmlNode && ((XmlNode)nodeInPathGeo).Name.ToUpper().Equals(Consts.SvgXamlShapeElementGeometryDrawingPathGeometryFigures))
                                {//...txg:PathGeometry
                                    // A PathGeometry with no transform attribute keeps its figures untransformed.
                                    string strTransform = ((XmlNode)nodeInPathGeo).Attributes[Consts.SvgXamlShapeElementGroupAttributeTransform]?.InnerText.Trim();
                                    // A missing figures attribute throws here, and the catch below
                                    // turns it into a null result for the whole drawing.
                                    Geometry tempGeometry = Geometry.Parse(
                                            ((XmlNode)nodeInPathGeo).Attributes[Consts.SvgXamlShapeElementGeometryDrawingPathGeometryFiguresAttributes].InnerText.Trim());

                                    PathGeometry tmpG = new PathGeometry();
                                    tmpG.AddGeometry(tempGeometry);
                                    if (strTransform != null)
                                    {
                                        tmpG.Transform = Transform.Parse(strTransform);
                                    }
                                    geometryRet = tmpG;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse failure drops the whole drawing, so callers skip it instead of failing
                // the group.
                return null;
            }
            return geometryRet;
        }
    }//end of class
}//end of namespace
