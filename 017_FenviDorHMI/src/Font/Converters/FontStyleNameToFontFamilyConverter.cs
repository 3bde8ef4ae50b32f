/*
 * Looks up a font style by name in the current project's font style library and gives its font
 * name as a string for binding.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Font.Converters
{
    public class FontStyleNameToFontFamilyConverter : ValueConverter<FontStyleNameToFontFamilyConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty string is returned for a null or unset name, for a missing project or
            // services, and for an unknown style name.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            var fontStyleName = (string)value;
            var info = HmiServices.ProjectService.CurrentProject?.Services?.FontStyleLibraryService.GetNewFontByFontStyleName(fontStyleName);

            if (info == null)
            {
                return string.Empty;
            }

            return info.FontName;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
