/*
 * Maps a horizontal scaling percentage directly to a WPF font stretch, using the same table as the
 * converter for named font styles.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Hmi.Font.Converters
{
    public class HorScalingToFontStretchConverter : ValueConverter<HorScalingToFontStretchConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed as int, so null or a non-int value throws. Only exact matches
            // count: 150 gives ExtraExpanded, while 100 and unlisted values such as 60 give
            // Normal.
            switch ((int)value)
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
