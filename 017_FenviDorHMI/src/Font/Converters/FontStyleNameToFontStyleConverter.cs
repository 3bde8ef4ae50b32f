/*
 * Returns Italic or Normal for a named font style according to its IsItalic flag in the current
 * project's library.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Font.Converters
{
    public class FontStyleNameToFontStyleConverter : ValueConverter<FontStyleNameToFontStyleConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Normal also covers null or unset input, a missing project or services, and an
            // unknown style name, so a failed lookup draws upright text.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return FontStyles.Normal;
            }

            var fontStyleName = (string)value;
            var info = HmiServices.ProjectService.CurrentProject?.Services?.FontStyleLibraryService.GetNewFontByFontStyleName(fontStyleName);

            if (info == null)
            {
                return FontStyles.Normal;
            }

            return info.IsItalic ? FontStyles.Italic : FontStyles.Normal;
        }
    }
}
