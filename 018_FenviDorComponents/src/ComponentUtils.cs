/*
 * Stateless helpers for graphic components. They give a localized title for a shape type, turn a
 * space-separated point list into points shifted onto a base point, and build a rotation drawing
 * parameter from a GraphicsRotate.
 */
using System.Windows;
using System.Windows.Media;

using Torvoto.Annotations;
using Annotations = Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Win32;

using System.Linq;
using FenviDor.Hmi.Components;
using ICSharpCode.Core;

namespace FenviDor.Components
{
    /// <summary>工具类。</summary>
    public static class ComponentUtils
    {
        /// <summary>
        /// Each listed type maps to a resource key resolved by StringParser.Parse; a type without a
        /// case returns an empty string.
        /// </summary>
        public static string GetComponentTypeName(ComponentType cType)
        {
            var result = string.Empty;
            switch (cType)
            {
                case ComponentType.Line:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.LineSetting.TITLE_NAME}");
                    break;
                case ComponentType.PolyLine:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.PolyLineSetting.TITLE_NAME}");
                    break;
                case ComponentType.Rectangle:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.RectangleSetting.TITLE_NAME}");
                    break;
                case ComponentType.Polygon:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.PolygonSetting.TITLE_NAME}");
                    break;
                case ComponentType.Ellipse:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.Ellipse.TITLE_NAME}");
                    break;
                case ComponentType.Arc:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.ArcSetting.TITLE_NAME}");
                    break;
                case ComponentType.Sector:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.SectorSetting.TITLE_NAME}");
                    break;
                case ComponentType.SectorRing:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.SectorRingSetting.TITLE_NAME}");
                    break;
                case ComponentType.StaticPicture:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticPictureSettingView.StaticPicture}");
                    break;
                case ComponentType.Slider:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.SliderSettingView.WindowTitle}");
                    break;
                case ComponentType.StaticText:
                    result = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticText.SettingView.GetTitleName}");
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary> 
        /// 从字符串获得组件坐标坐标。 
        /// 1、构造一个坐标集合；
        /// 2、取得这个坐标集合X，Y的最小值，计算坐标集合（偏移值）；
        /// 3、计算坐标集合（最终值）；新坐标集合中的每个X和基点相加，Y和基点相加，作为最终坐标。
        /// </summary> 
        public static Point[] GetPoints(string pointCollection, Point basePt)
        {
            // 构造一个坐标集合；对应多个空格，追加空点，将破碎的图形封闭。
            var points = new PointCollection();
            // Trim drops the outer spaces, and each extra inner space yields an empty token, so
            // "1,2  3,4" produces a middle (0,0) point. A null pointCollection throws on Trim.
            foreach (var pt in pointCollection.Trim().Split(' '))
            {
                if (string.IsNullOrEmpty(pt)) { points.Add(new Point()); }
                else
                {
                    // Point.Parse reads a token such as "10,20" using invariant culture and throws
                    // FormatException on malformed text.
                    var point = Point.Parse(pt);
                    points.Add(point);
                }
            }

            //计算偏移量 除去了偏移量（移动到了左上角）
            var minX = 0.0;
            var minY = 0.0;
            // The minimums start from the first point and take in every later one, including any
            // (0,0) points added for empty tokens.
            for (var index = 0; index < points.Count; index++)
            {
                var point = points[index];
                if (index == 0)
                {
                    minX = point.X;
                    minY = point.Y;
                }
                else
                {
                    minX = point.X < minX ? point.X : minX;
                    minY = point.Y < minY ? point.Y : minY;
                }
            }

            //返回结果
            var result = new Point[points.Count];
            // Each point is shifted so the smallest X and Y land on basePt. For example, "10,20
            // 30,5" with base (100,100) gives minimums 10 and 5, and points (100,115) and
            // (120,100).
            for (var i = 0; i < points.Count; i++)
            {
                result[i].X = points[i].X - minX + basePt.X;
                result[i].Y = points[i].Y - minY + basePt.Y;
            }

            // The shifted points pass through GetPointsForPolyLine and are returned as a new
            // array.
            return result.GetPointsForPolyLine().ToArray();
        }

        /// <summary>取得DrawPrm。</summary>
        internal static DrawPrm GetDrawPrm([Annotations.NotNull] this GraphicsRotate graphicsRotate)
        {
            if (graphicsRotate == null) { throw new System.ArgumentNullException("graphicsRotate"); }

            // The rotation from GetRotate is stored in _rot, and UseRotate is called before
            // returning. Each call returns a new DrawPrm.
            var drawPrm = new DrawPrm {_rot = graphicsRotate.GetRotate()};
            drawPrm.UseRotate();
            return drawPrm;
        }
    }
}
