/*
 * Resolves a named font style from the current project's library and returns the installed-fonts
 * entry whose key matches that style's font name.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Font.Converters
{
    public class FontStyleNameToFontNameConverter : ValueConverter<FontStyleNameToFontNameConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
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

            // Keys are compared with Equals against FontName, and the binding receives the
            // matching entry's Value, not its key.
            return FontViewModel.InstalledFonts.Instance.FirstOrDefault(t => t.Key.Equals(info.FontName)).Value;
        }
    }
}
