/*
 * Shows a label only when the bound value is an AddressInfo with a non-empty abbreviation. Every
 * other input, including null and values of other types, gives Hidden, which keeps the label's
 * layout space rather than collapsing it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Converter
{
    public class AddressControlIsEmptyToLabelVisibiltiyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Hidden;
            }

            var model = value as AddressInfo;

            if (model == null)
            {
                return Visibility.Hidden;
            }

            var appModel = (model.Parent as AddressListInfo);

            if (string.IsNullOrEmpty(model.Abbreviation))
            {
                return Visibility.Hidden;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// Converting back throws, so this converter only works in one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
