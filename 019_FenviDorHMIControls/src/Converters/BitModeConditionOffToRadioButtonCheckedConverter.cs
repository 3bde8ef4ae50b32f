using System;
using System.Globalization;
using System.Windows.Data;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// Checks the "condition off" radio button while the condition's IsConditionOn is false; bound one way,
    /// as the "condition on" button writes the value.
    /// </summary>
    public class BitModeConditionOffToRadioButtonCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
