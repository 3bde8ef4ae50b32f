using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

#region

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// Chooses where the scale sits beside the bar, from the bar direction and the reverse flag.
    /// </summary>
    public class DataBlockDirectionToScalePositionTypeConverter : IValueConverter
    {
        #region IValueConverter Members        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var direction = (DataBlockDirectionType)value;
            // The parameter must be a boxed bool, as in the reverse-scale converter.
            var isReverse = (bool)parameter;
            // For Top/Bottom, reversed gives Bottom, otherwise Left. For Left/Right, reversed
            // gives Left, otherwise Top. Any other direction throws ArgumentOutOfRangeException.
            switch (direction)
            {
                case DataBlockDirectionType.Top:
                case DataBlockDirectionType.Bottom:
                    return isReverse ? ScalePositionType.Bottom : ScalePositionType.Left;
                case DataBlockDirectionType.Left:
                case DataBlockDirectionType.Right:
                    return isReverse ? ScalePositionType.Left : ScalePositionType.Top;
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
