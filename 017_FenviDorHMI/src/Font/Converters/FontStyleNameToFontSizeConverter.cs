/*
 * Gives the font size stored for a named font style in the current project's library for binding;
 * converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Font.Converters
{
    public class FontStyleNameToFontSizeConverter : ValueConverter<FontStyleNameToFontSizeConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Zero, boxed as an int, is returned for a null or unset name, a missing project or
            // services, and an unknown style.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return 0;
            }

            var fontStyleName = (string)value;
            var info = HmiServices.ProjectService.CurrentProject?.Services?.FontStyleLibraryService.GetNewFontByFontStyleName(fontStyleName);

            if (info == null)
            {
                return 0;
            }

            return info.FontSize;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
