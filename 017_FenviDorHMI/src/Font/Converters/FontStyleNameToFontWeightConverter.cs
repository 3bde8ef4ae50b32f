/*
 * Returns Bold or Normal for a named font style according to its IsBold flag in the current
 * project's font style library; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Font.Converters
{
    public class FontStyleNameToFontWeightConverter : ValueConverter<FontStyleNameToFontWeightConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Normal is returned for null or unset input, and whenever the chain to the library or
            // the style lookup yields null.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return FontWeights.Normal;
            }

            var fontStyleName = (string)value;
            var info = HmiServices.ProjectService.CurrentProject?.Services?.FontStyleLibraryService.GetNewFontByFontStyleName(fontStyleName);

            if (info == null)
            {
                return FontWeights.Normal;
            }

            // Bold and Normal are the only weights produced.
            return info.IsBold ? FontWeights.Bold : FontWeights.Normal;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
