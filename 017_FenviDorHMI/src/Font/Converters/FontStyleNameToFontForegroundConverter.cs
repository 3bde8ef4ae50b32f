/*
 * Gives the colour stored for a named font style in the current project's library, for use as a
 * foreground.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Font.Converters
{
    public class FontStyleNameToFontForegroundConverter : ValueConverter<FontStyleNameToFontForegroundConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The fallback is a fully transparent ARGB colour string. It is returned for null or
            // unset input and for a style that cannot be found, so such text draws nothing.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return "#00FFFFFF";
            }

            var fontStyleName = (string)value;
            var info = HmiServices.ProjectService.CurrentProject?.Services?.FontStyleLibraryService.GetNewFontByFontStyleName(fontStyleName);

            if (info == null)
            {
                return "#00FFFFFF";
            }

            return info.FontColor;
        }
    }
}
