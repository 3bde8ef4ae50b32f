/*
 * A one-way WPF value converter that turns a DataBlockDirectionType value and a boolean
 * ConverterParameter into a ScaleType, either Vertical or Horizontal. ConvertBack always throws
 * NotSupportedException.
 */
#region

using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DataBlockDirectionToScaleTypeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var direction = (DataBlockDirectionType)value;
            // The parameter must be a boxed bool. A string from a plain XAML attribute makes this
            // cast throw InvalidCastException.
            var isReverse = (bool)parameter;
            // The reverse flag swaps the orientation. Vertical directions (UpToDown, DownToUp) give Vertical, or Horizontal when
            // reversed. Horizontal directions give Horizontal, or Vertical when reversed.
            switch (direction)
            {
                case DataBlockDirectionType.DownToUp:
                case DataBlockDirectionType.UpToDown:
                    // For example, UpToDown with the parameter true yields Horizontal, which is
                    // the same result as LeftToRight with false.
                    return isReverse ? ScaleType.Horizontal : ScaleType.Vertical;
                case DataBlockDirectionType.RightToLeft:
                case DataBlockDirectionType.LeftToRight:
                    return isReverse ? ScaleType.Vertical : ScaleType.Horizontal;
                // Directions outside the four cases throw, so any new direction value needs its
                // own case here.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
