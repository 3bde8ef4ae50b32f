using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Globalization;

namespace FenviDor.GraphicsDesigner.Binders.Converters {
    /// <summary>
    /// TrendChartDirectionType转换为Scale的ScalePositionType
    /// </summary>
    public class TrendChartDirectionToScalePositionTypeConverter : IValueConverter {
        /// <summary>
        /// The parameter is a bool reverse flag. Up or Down gives Right when reversed, else
        /// LeftOrBottom. Left or Right gives LeftOrBottom when reversed, else RightOrTop.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            bool isReverse;
            var direction = (TrendChartDirectionType)value;
            switch(direction) {
                case TrendChartDirectionType.Up:
                case TrendChartDirectionType.Down:
                    isReverse = (bool)parameter;
                    if(isReverse) { return ScalePositionType.Right; }
                    return ScalePositionType.LeftOrBottom;
                case TrendChartDirectionType.Left:
                case TrendChartDirectionType.Right:
                    isReverse = (bool)parameter;
                    if(isReverse) { return ScalePositionType.LeftOrBottom; }
                    return ScalePositionType.RightOrTop;
                default:
                    // An unknown direction throws before the parameter is read.
                    throw new ArgumentOutOfRangeException();
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
