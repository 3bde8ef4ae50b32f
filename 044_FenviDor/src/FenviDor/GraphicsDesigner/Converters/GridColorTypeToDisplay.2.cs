/*
 * Maps a GridColorType to a bool that is true only when the value matches the parameter, "Setting"
 * or "Reverse", and maps a true back to that enum value, leaving the source untouched otherwise.
 */
using FenviDor.GraphicsDesigner.Settings;
using System;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Converters
{
    public class GridColorTypeToDisplay : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source reads as false.
            if (value == null)
                return false;
            var copyAreaType = (GridColorType)value;
            if (parameter.ToString().Equals("Setting") && copyAreaType == GridColorType.Setting)
                return true;
            if (parameter.ToString().Equals("Reverse") && copyAreaType == GridColorType.Reverse)
                return true;
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Nullable<bool> input = (bool?)value;
            if (parameter.ToString().Equals("Setting") && input.Value)
                return GridColorType.Setting;
            if (parameter.ToString().Equals("Reverse") && input.Value)
                return GridColorType.Reverse;
            // UnsetValue, returned for false or an unknown parameter, makes the binding skip
            // updating its source.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
