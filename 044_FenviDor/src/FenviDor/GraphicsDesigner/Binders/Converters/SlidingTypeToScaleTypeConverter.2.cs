/*
 * Maps a sliding type and a sliding direction to the ScaleType a scale shape shows, for a one-way
 * multi-binding whose first two values are those enums. Any other values give UnsetValue.
 */
using System.Windows;
using System.Windows.Data;
using System;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class SlidingTypeToScaleTypeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // These are unboxing casts. Null or DependencyProperty.UnsetValue, as during binding
            // setup, yields DependencyProperty.UnsetValue instead.
            if (!(values[0] is SlidingType) || !(values[1] is SlidingSlidingDirection))
            {
                return DependencyProperty.UnsetValue;
            }
            var slidingType = (SlidingType)values[0];
            var slidingDirection = (SlidingSlidingDirection)values[1];


            // With Sliding, both Horizonal and Vertical map to YScale. Any other direction falls
            // through to XScale.
            if (slidingType == SlidingType.Sliding)
            {
                if (slidingDirection == SlidingSlidingDirection.Horizonal)
                {
                    return ScaleType.YScale;
                }
                else if (slidingDirection == SlidingSlidingDirection.Vertical)
                {
                    return ScaleType.YScale;
                }

                return ScaleType.XScale;
            }

            // Every type other than Sliding maps to Both, whatever the direction.
            return ScaleType.Both;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack is never supported, so the binding must stay one-way.
            throw new NotImplementedException();
        }
    }
}
