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

            // Only circle bars get a curved scale. A circle set to Vertical or Horizontal still
            // gets a straight scale, and any other direction gets an arc.
            if (barShape == BarShape.Circle)
            {
                if (clavateDirection == BarClavateDirection.Vertical || clavateDirection == BarClavateDirection.Horizontal)
                {
                    return ScaleType.Straight;
                }

                return ScaleType.Arc;
            }

            return ScaleType.Normal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
