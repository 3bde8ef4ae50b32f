using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// Binds a radio-button check to one value of a text property: checked while the text equals the
    /// parameter, and checking it writes the parameter back (the operation record's select-all state).
    /// </summary>
    public class TextToBoolConverter : ValueConverter<TextToBoolConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Equals(value as string, parameter as string);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a true check writes back, so unchecking one option never overwrites the state.
            if (!true.Equals(value) || !(parameter is string))
                return DependencyProperty.UnsetValue;

            return parameter;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
