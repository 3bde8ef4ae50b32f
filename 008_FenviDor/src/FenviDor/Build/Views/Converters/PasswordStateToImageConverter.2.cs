/*
 * Turns a nullable match result into a pass or error image URI, and gives no image while the
 * result is null or unset.
 */
using System;
using System.Globalization;
using System.Windows;

using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Build.Views.Converters
{
    public class PasswordStateToImageConverter: ValueConverter<PasswordStateToImageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value == null || value == DependencyProperty.UnsetValue)
                return null;
            // A boxed bool unboxes to bool? here, so both plain and nullable bindings work.
            bool? IsMatch = (bool?)value;
            if(!IsMatch.HasValue)
                return null;
            // true gives Pass.png and false gives Error.png.
            if(IsMatch.GetValueOrDefault())
                return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Pass.png");
            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Error.png");
        }
    }
}
