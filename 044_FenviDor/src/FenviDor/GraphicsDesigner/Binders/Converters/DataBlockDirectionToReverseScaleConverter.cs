/*
 * A one-way WPF value converter that turns a DataBlockDirectionType value and a boolean
 * ConverterParameter into a boolean. ConvertBack always throws NotSupportedException.
 */
#region

using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.DataBlockPart;

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DataBlockDirectionToReverseScaleConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws here on unboxing.
            var shapeDataDirection = (DataBlockDirectionType)value;
            // The parameter must be a boxed bool. A plain string such as "True" set in XAML makes
            // this cast fail with InvalidCastException.
            var isReverseScale = (bool)parameter;
            switch (shapeDataDirection)
            {
                // Vertical directions return the inverse of the parameter. Horizontal ones always return
                // false, whatever the parameter is.
                case DataBlockDirectionType.DownToUp:
                case DataBlockDirectionType.UpToDown:
                    return !isReverseScale;

                case DataBlockDirectionType.RightToLeft:
                case DataBlockDirectionType.LeftToRight:
                    return false;

                // Any direction outside the four listed cases throws, including an undefined
                // numeric value.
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
