/*
 * Builds a WPF Geometry for each PointType so that a Path can draw the point marker. Every shape
 * is laid out in a 20 by 20 box from (0,0) to (20,20). Solid and hollow variants share one outline
 * here; the difference comes from the brush PointTypeToFillBrushConverter picks for the same
 * member. Line-only types are open strokes built with Geometry.Parse from path-markup strings. A
 * null value yields no geometry, and an unlisted member throws.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 图形点类型转换几何路径对象
    /// </summary>
    [ValueConversion(typeof(PointType), typeof(Geometry))]
    public class PointTypeToGeometryConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An enum's ToString is never empty, so this in practice filters null.
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                // This is an unbox cast, so a boxed value of another type throws
                // InvalidCastException.
                PointType point = (PointType)value;

                switch (point)
                {
                    // Both round types use the same circle centred at (10,10) with radius 10,
                    // filling the box; their fills differ.
                    case PointType.SolidRound:
                    case PointType.Round:
                        {
                            EllipseGeometry ellip = new EllipseGeometry();
                            ellip.Center = new Point(10, 10);
                            ellip.RadiusX = 10;
                            ellip.RadiusY = 10;

                            return ellip;
                        }
                    case PointType.SolidRectangle:
                    case PointType.Rectangle:
                        {
                            RectangleGeometry rectangle = new RectangleGeometry();
                            // The rectangle spans the whole 20 by 20 box.
                            rectangle.Rect = new Rect(0, 0, 20, 20);

                            return rectangle;
                        }
                    case PointType.SolidTriangle:
                    case PointType.Triangle:
                        {
                            // The base runs along the bottom edge from (0,20) to (20,20), the apex
                            // sits at the top centre (10,0), and Z closes the outline.
                            return Geometry.Parse("M 0,20 L 20,20, 10,0 Z");
                        }
                    case PointType.CrossLine:
                        {
                            // F1 selects the nonzero fill rule. The two separate subpaths draw
                            // corner-to-corner diagonals that form an X.
                            return Geometry.Parse("F1 M 0,0 L 20,20 M 20,0 L 0,20");
                        }
                    case PointType.OneHorizontal:
                        {
                            // This draws a single stroke along the top edge, from y 0 across to x
                            // 20.
                            return Geometry.Parse("M 0,0 H 20");
                        }
                    case PointType.TwoHorizontal:
                        {
                            // These are two full-width strokes at y 0 and y 7.
                            return Geometry.Parse("M 0,0 H 20 M 0,7 H 20");
                        }
                    case PointType.ThreeHorizontal:
                        {
                            // These are three full-width strokes 7 apart, at y 0, 7 and 14.
                            return Geometry.Parse("M 0,0 H 20 M 0,7 H 20 M 0,14 H 20");
                        }
                    case PointType.OneVertical:
                        {
                            // This is one full-height stroke down the left edge, at x 0.
                            return Geometry.Parse("M 0,0 V 20");
                        }
                    case PointType.UpArrow:
                        {
                            // The tip is at the top centre (10,0). A shaft runs from it to
                            // (10,20), and two head strokes run from it to (4,9) and (16,9).
                            return Geometry.Parse("M 10,0 L 4,9 M 10,0 L 10,20 M 10,0 L 16,9");
                        }
                    case PointType.DownArrow:
                        {
                            // This mirrors the up arrow: the tip is at the bottom (10,20) and the
                            // head strokes run to (4,11) and (16,11).
                            return Geometry.Parse("M 10,20 L 4,11 M 10,20 L 10,0 M 10,20 L 16,11");
                        }
                    default:
                        // A PointType with no case here throws, so new members need a geometry.
                        throw new NotImplementedException();
                }
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack throws, so bindings must be one-way.
            throw new NotImplementedException();
        }
    }
}
