/*
 * Maps an HMIWindowPopupPosition to true when its name equals the string converter parameter, and
 * maps true back to the position parsed from that parameter, for radio-button style selection.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Window;

namespace FenviDor.HMI.Window
{
    public class PopupPositionToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (((HMIWindowPopupPosition) value).ToString()
                == (string) parameter) return true;
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool) value)
                return (HMIWindowPopupPosition) System.Enum.Parse(typeof (HMIWindowPopupPosition), (string) parameter);
            // A false value converts back to null, not to a position.
            return null;
        }
    }
}
