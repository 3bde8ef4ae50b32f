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

            // As the build pairs them (008 BarComponentMapper.BuildScaleInf): a sector gets an arc
            // scale, a bar growing left or right a horizontal one and any other bar a vertical one.
            if (barShape == BarShape.Sector)
            {
                return ScaleType.Arc;
            }

            return clavateDirection == BarClavateDirection.Left || clavateDirection == BarClavateDirection.Right ? ScaleType.Horizontal : ScaleType.Vertical;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
