/*
 * Inverts a bool into visibility: true collapses the element and false shows it.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;

    using Torvoto.Obdetor.Commons.Windows.Converters;

    using ICSharpCode.Core;

    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Services;
    using FenviDor.Services.Fs;

    public class ReveseBoolToVisibilityConverter : ValueConverter<ReveseBoolToVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a bool, including null and unset, yields Hidden, which keeps
            // the element's layout space, unlike Collapsed.
            if (value == DependencyProperty.UnsetValue || !(value is bool)) { return Visibility.Hidden; }
            return (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
