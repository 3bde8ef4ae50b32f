/*
 * A one-way WPF value converter that turns a DataBlockDirectionType value and a boolean
 * ConverterParameter into a ScalePositionType. ConvertBack always throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

#region

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DataBlockDirectionToScalePositionTypeConverter : IValueConverter
    {
        #region IValueConverter Members        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws on unboxing.
            var direction = (DataBlockDirectionType)value;
            // The parameter must be a boxed bool, not the string that a bare XAML
            // ConverterParameter attribute gives, or this cast throws InvalidCastException.
            var isReverse = (bool)parameter;
            // For a vertical direction, reversed gives Down, otherwise Left. For a horizontal one,
            // reversed gives Left, otherwise Up. Any other direction throws ArgumentOutOfRangeException.
            switch (direction)
            {
                case DataBlockDirectionType.DownToUp:
                case DataBlockDirectionType.UpToDown:
                    // For example, DownToUp with the parameter false yields Left, which is the
                    // same result a horizontal direction gets when reversed.
                    return isReverse ? ScalePositionType.Down : ScalePositionType.Left;
                case DataBlockDirectionType.RightToLeft:
                case DataBlockDirectionType.LeftToRight:
                    return isReverse ? ScalePositionType.Left : ScalePositionType.Up;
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
