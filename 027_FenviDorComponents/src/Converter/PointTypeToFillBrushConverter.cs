/*
 * Chooses the fill brush for a point marker shape from its PointType. Solid shapes and line-only
 * shapes (cross, bars, arrows) get black, and hollow outline shapes (round, rectangle, triangle)
 * get white. The geometry for the same PointType comes from PointTypeToGeometryConverter, so the
 * two cover the same members. The converter is one-way.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 图形点类型转换画刷对象
    /// </summary>
    [ValueConversion(typeof(PointType), typeof(System.Windows.Media.Brush))]
    public class PointTypeToFillBrushConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For an enum value ToString is never empty, so in practice this test filters out
            // null, which yields no brush.
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                PointType point = (PointType)value;

                switch (point)
                {
                    case PointType.SolidRound:
                    case PointType.SolidRectangle:
                    case PointType.SolidTriangle:
                    case PointType.CrossLine:
                    case PointType.OneHorizontal:
                    case PointType.TwoHorizontal:
                    case PointType.ThreeHorizontal:
                    case PointType.OneVertical:
                    case PointType.UpArrow:
                    case PointType.DownArrow:
                        return System.Windows.Media.Brushes.Black;
                    case PointType.Round:
                    case PointType.Rectangle:
                    case PointType.Triangle:
                        return System.Windows.Media.Brushes.White;
                    default:
                        // A PointType member with no case here throws, so each new member needs a
                        // brush in this switch.
                        throw new NotImplementedException();
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// ConvertBack throws, so bindings must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
