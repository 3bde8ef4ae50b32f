/*
 * Shows the argument list only for an InputHelperItem whose Function is non-empty; anything else,
 * including null, collapses it.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Macro.Converter
{
    public class ArgumentListVisibilityConverter : ValueConverter<ArgumentListVisibilityConverter>
    {
        #region Overrides of LambdaConverter

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast turns other types into null, so they reach Collapsed instead of
            // throwing.
            var tp = value as InputHelperItem;
            if ((tp!=null)&&!string.IsNullOrEmpty(tp.Function))
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        #endregion
    }
}
