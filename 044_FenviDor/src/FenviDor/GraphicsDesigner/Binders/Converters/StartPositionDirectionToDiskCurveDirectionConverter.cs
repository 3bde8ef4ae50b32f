using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// Maps where a dial curve starts to the compass side the disc drawing starts at (the angles
    /// DiskCurve.SetArc gives), so Left gives West. Point, which a new curve starts with, gives
    /// North as Up does: the build gives the two the same flags (no side bits).
    /// </summary>
    public class StartPositionDirectionToDiskCurveDirectionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DiskCurveDirection result;
            // value must be a boxed DiskCurveStartPositionType; null or any other type throws
            // here.
            var startPositionType = (DiskCurveStartPositionType)value;
            switch (startPositionType)
            {
                case DiskCurveStartPositionType.Left:
                    result = DiskCurveDirection.West;
                    break;
                case DiskCurveStartPositionType.Down:
                    result = DiskCurveDirection.South;
                    break;
                case DiskCurveStartPositionType.Right:
                    result = DiskCurveDirection.East;
                    break;
                case DiskCurveStartPositionType.Up:
                case DiskCurveStartPositionType.Point:
                    result = DiskCurveDirection.North;
                    break;
                default:
                    // A start position outside the four sides throws instead of getting a default
                    // direction.
                    throw new ArgumentOutOfRangeException("value");
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings using this converter must be one-way.
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members
    }
}
