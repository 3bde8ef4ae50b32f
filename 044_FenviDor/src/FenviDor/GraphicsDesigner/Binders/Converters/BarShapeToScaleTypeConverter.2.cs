/*
 * Chooses the scale type for a bar from its bar shape and its clavate direction, for one-way
 * multi-binding.
 */
using System;
using System.Globalization;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class BarShapeToScaleTypeConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var barType = (BarShape)values[0];
            var direction = (BarClavateDirection)values[1];
            // A normal bar gets no scale adjustment, whatever its direction.
            if (barType == BarShape.NormalBar)
                return ScaleType.None;
            // Lower-right and upper-left directions lengthen the scale; every other direction
            // shortens it.
            if (direction == BarClavateDirection.LowerRight || direction == BarClavateDirection.UpperLeft)
                return ScaleType.Lengthen;
            return ScaleType.Shorten;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
