/*
 * Passes positive ints through unchanged and turns zero, negatives and non-int values into
 * UnsetValue, so the binding shows its fallback; for example 3 stays 3, while 0 and -2 become
 * UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Macro.Converter
{
    public class LessOrEqualToZeroNullConverter : ValueConverter<LessOrEqualToZeroNullConverter>
    {
        #region Overrides of LambdaConverter

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int))
                return DependencyProperty.UnsetValue;
            var val = (int) value;
            if (val > 0) return val;
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
