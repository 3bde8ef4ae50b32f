/*
 * Two converters turn a value into Visible or Collapsed by comparing its ToString text with the
 * parameter's: the first needs an exact match, the second only that the parameter text occurs
 * inside it. A null value or parameter always collapses.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.HMI.Converters
{
    public class EnumToCollapsedConverter : ValueConverter<EnumToCollapsedConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return Visibility.Collapsed;
            }

            // Ordinal, case-sensitive comparison: value Red with parameter "Red" is Visible, with
            // "red" Collapsed.
            return value.ToString().Equals(parameter.ToString()) ? Visibility.Visible : Visibility.Collapsed;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns the base class's Instance rather than this object when used as a markup
            // extension.
            return Instance;
        }
    }

    public class EnumMatchingToCollapsedConverter : ValueConverter<EnumMatchingToCollapsedConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null || parameter == null)
            {
                return Visibility.Collapsed;
            }

            // Substring test, so value RedLight with parameter "Red" is Visible.
            return value.ToString().Contains(parameter.ToString()) ? Visibility.Visible : Visibility.Collapsed;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
