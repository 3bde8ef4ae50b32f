namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    using System;
    using System.Windows.Data;

    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    public class BarShapeToScaleTypeConverter : IMultiValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Slot 0 is the shape and slot 1 the direction. The order must match the MultiBinding.
            var barShape = (BarShape)values[0];
            var clavateDirection = (BarClavateDirection)values[1];

            // Only sector bars get a curved scale. A sector set to an axis direction (up, down,
            // left, right) still gets a straight (linear) scale, and a slanting one gets an arc.
            if (barShape == BarShape.Sector)
            {
                if (clavateDirection == BarClavateDirection.Up || clavateDirection == BarClavateDirection.Down || clavateDirection == BarClavateDirection.Left || clavateDirection == BarClavateDirection.Right)
                {
                    return ScaleType.Linear;
                }

                return ScaleType.Arc;
            }

            return ScaleType.Linear;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
