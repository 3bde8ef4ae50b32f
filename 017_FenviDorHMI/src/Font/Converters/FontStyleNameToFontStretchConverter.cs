/*
 * Turns a named font style's horizontal scaling percentage into a WPF font stretch, after looking
 * the style up in the current project's font style library.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Font.Converters
{
    public class FontStyleNameToFontStretchConverter : ValueConverter<FontStyleNameToFontStretchConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Normal is the fallback when the name is null or unset, or when no project, services
            // or matching style is found.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return FontStretches.Normal;
            }

            var fontStyleName = (string)value;
            var info = HmiServices.ProjectService.CurrentProject
                           ?.Services?.FontStyleLibraryService.GetNewFontByFontStyleName(fontStyleName);

            if (info == null)
            {
                return FontStretches.Normal;
            }

            // Only the exact percentages offered by the settings dialog map to a stretch. 100 and
            // any other value give Normal, so 75 yields Condensed but 80 yields Normal. The table
            // matches HorScalingToFontStretchConverter.
            switch (info.Advanced.HorizontalScaling)
            {
                case 25:
                    return FontStretches.UltraCondensed;
                case 50:
                    return FontStretches.ExtraCondensed;
                case 75:
                    return FontStretches.Condensed;
                case 90:
                    return FontStretches.SemiCondensed;
                case 110:
                    return FontStretches.SemiExpanded;
                case 125:
                    return FontStretches.Expanded;
                case 150:
                    return FontStretches.ExtraExpanded;
                case 200:
                    return FontStretches.UltraExpanded;
                default:
                    return FontStretches.Normal;
            }
        }
    }
}
