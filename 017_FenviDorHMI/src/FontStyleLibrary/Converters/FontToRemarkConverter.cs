/*
 * Multi-value WPF converter that turns a font description into a one-line remark. The remark is
 * the localized font type word, the installed-font entry for the font's name and the font size,
 * separated by spaces. Malformed or unknown input yields an empty string, and the conversion only
 * works one way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Torvoto.Annotations;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.FontStyleLibrary.Converters
{
    public class FontToRemarkConverter : IMultiValueConverter
    {
        /// <summary>
        /// Every FontType other than Graphic maps to the vector resource text.
        /// </summary>
        private string GetFontTypeDescription(FontType fontType)
        {
            if (fontType == FontType.Graphic)
            {
                return StringParser.Parse("${res:FenviDor.HMI.Controls.FontBox_rbGraphic}");
            }
            else
            {
                return StringParser.Parse("${res:FenviDor.HMI.Controls.FontBox_rbVector}");
            }
        }


        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The array must hold exactly four values with none unset, even though only the first
            // is read; otherwise the remark is empty.
            if (values == null || values.Length != 4 || values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }

            NewFontInfo fontData = values[0] as NewFontInfo;
            if (null == fontData)
            {
                return string.Empty;
            }

            // A font name missing from the installed-fonts lookup gives an empty remark rather
            // than a partial one.
            if (!FontViewModel.InstalledFonts.Instance.ContainsKey(fontData.FontName))
            {
                return string.Empty;
            }

            // For a graphic font whose name looks up to Y at size 16, the result is the graphic
            // resource text, then Y, then 16, joined by single spaces.
            return string.Format("{0} {1} {2}", GetFontTypeDescription(fontData.FontType),
                FontViewModel.InstalledFonts.Instance[fontData.FontName], fontData.FontSize);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings using this converter must be one-way, since the reverse direction always
            // throws.
            throw new System.NotSupportedException();
        }
    }
}
