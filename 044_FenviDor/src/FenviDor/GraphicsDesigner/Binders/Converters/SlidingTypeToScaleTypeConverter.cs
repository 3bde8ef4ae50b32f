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
        /// other value, including an unset binding value, yields DependencyProperty.UnsetValue.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values[0] is SlidingType) || !(values[1] is SlidingSlidingDirection))
                return System.Windows.DependencyProperty.UnsetValue;
            var type = (SlidingType)values[0];
            var direction = (SlidingSlidingDirection)values[1];
            // A sliding type gives a Vertical scale for Top and Bottom and a Horizontal one for
            // the other directions. Every other sliding type (Shuttle) gives Arc, whatever the direction.
            if (type == SlidingType.Sliding)
            {
                if (direction == SlidingSlidingDirection.Top || direction == SlidingSlidingDirection.Bottom)
                {
                    return ScaleType.Vertical;
                }
                else
                {
                    return ScaleType.Horizontal;
                }
            }
            else
            {
                return ScaleType.Arc;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
