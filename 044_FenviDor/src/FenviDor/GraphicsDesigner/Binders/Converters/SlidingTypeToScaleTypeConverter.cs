using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// 引导线数据类型转换
    /// </summary>
    public class SlidingTypeToScaleTypeConverter : IMultiValueConverter
    {
        /// <summary>
        /// values[0] must be a boxed SlidingType and values[1] a boxed SlidingSlidingDirection. Any
        /// other value, including an unset binding value, makes the unboxing cast throw.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var type = (SlidingType)values[0];
            var direction = (SlidingSlidingDirection)values[1];
            // SameAsStarndardLine gives Hopping for UpDown and DownUp and Scaleless for all other
            // directions. Every other sliding type gives Gradient, whatever the direction.
            if (type == SlidingType.SameAsStarndardLine)
            {
                if (direction == SlidingSlidingDirection.UpDown || direction == SlidingSlidingDirection.DownUp)
                {
                    return ScaleType.Hopping;
                }
                else
                {
                    return ScaleType.Scaleless;
                }
            }
            else
            {
                return ScaleType.Gradient;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
