/*
 * Converts a disk curve start position into the disk curve direction member with the same name,
 * for one-way bindings; write-back throws NotImplementedException.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class StartPositionDirectionToDiskCurveDirectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DiskCurveDirection returnDirection;
            // The unboxing cast needs a boxed DiskCurveStartPositionType, so null or any other
            // type throws here. A value outside the four mapped members throws
            // ArgumentOutOfRangeException naming "value".
            var directionType = (DiskCurveStartPositionType)value;
            switch (directionType)
            {
                case DiskCurveStartPositionType.LTh:
                    returnDirection = DiskCurveDirection.LTh;
                    break;
                case DiskCurveStartPositionType.RTh:
                    returnDirection = DiskCurveDirection.RTh;
                    break;
                case DiskCurveStartPositionType.React:
                    returnDirection = DiskCurveDirection.React;
                    break;
                case DiskCurveStartPositionType.HQa:
                    returnDirection = DiskCurveDirection.HQa;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }

            return returnDirection;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
