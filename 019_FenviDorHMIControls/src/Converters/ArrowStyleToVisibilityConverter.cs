/*
 * Decides whether one arrow element is shown for a bound ArrowStyleType. The converter parameter
 * names the element as an ArrowStyleType member. North, South, East and West show only the element
 * whose name matches. NorthWest shows the North and South elements together, SouthWest shows East
 * and West together, and any other style leaves the element Hidden.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.HMI.Controls.Converters {
    public class ArrowStyleToVisibilityConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Hidden is the result for any style that no case below handles.
            var returnValue = Visibility.Hidden;

            var valuetype = (ArrowStyleType)value;
            // The parameter text must be the name of an ArrowStyleType member, or Enum.Parse
            // throws.
            var returnvalue = (ArrowStyleType)(Enum.Parse(typeof(ArrowStyleType), System.Convert.ToString(parameter)));
            switch (valuetype) {
                case ArrowStyleType.North:
                case ArrowStyleType.South:
                case ArrowStyleType.East:
                case ArrowStyleType.West:
                    returnValue = returnvalue == valuetype ? Visibility.Visible : Visibility.Hidden;
                    break;
                case ArrowStyleType.NorthWest:
                    // Example: the value NorthWest with the parameter "South" gives Visible, and
                    // with the parameter "East" it gives Hidden.
                    returnValue = returnvalue == ArrowStyleType.North ||
                                    returnvalue == ArrowStyleType.South
                                    ? Visibility.Visible
                                    : Visibility.Hidden;
                    break;
                case ArrowStyleType.SouthWest:
                    returnValue = returnvalue == ArrowStyleType.East ||
                                    returnvalue == ArrowStyleType.West
                                    ? Visibility.Visible
                                    : Visibility.Hidden;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Conversion back is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
