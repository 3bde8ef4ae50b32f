/*
 * Maps a static text label position to a localized margin caption. Left and Right of
 * StaticTextLabelLeftRightPosition give the left and right margin captions. Top and Bottom of
 * StaticTextLabelTopBottomPosition give the top and bottom margin captions. Any other input gives
 * an empty string. The four captions are resolved once from resources and then reused on every
 * conversion.
 */
using System;
using System.Windows.Markup;
using ICSharpCode.Core;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Graphicses;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 静态文本类型转换器
    /// </summary>
    public class StaticTextSettingEnumToLabelStringConverter : ValueConverter<StaticTextSettingEnumToLabelStringConverter>
    {
        /// <summary>
        /// StringParser.Parse resolves the ${res:...} reference into its resource text. Because the
        /// fields are static readonly, the captions are fixed once the type initializes.
        /// </summary>
        private static readonly string LeftMarginTextInfo = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticText.SettingView.TagPosition.LeftMargin_Label}");
        private static readonly string RightMarginTextInfo = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticText.SettingView.TagPosition.RightMargin_Label}");
        private static readonly string TopMarginTextInfo = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticText.SettingView.TagPosition.TopMargin_Label}");
        private static readonly string BottomMarginTextInfo = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticText.SettingView.TagPosition.BottomMargin_Label}");
      
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The exact GetType comparison matches only this enum type. A null value skips both
            // checks.
            if (value != null && value.GetType() == typeof(StaticTextLabelLeftRightPosition))
            {
                // A member other than Left or Right leaves the switch and falls through to the
                // top/bottom check, ending at the empty string.
                switch ((StaticTextLabelLeftRightPosition)value)
                {
                    case StaticTextLabelLeftRightPosition.Left:
                        return LeftMarginTextInfo;
                    case StaticTextLabelLeftRightPosition.Right:
                        return RightMarginTextInfo;
                }
            }

            if (value != null && value.GetType() == typeof(StaticTextLabelTopBottomPosition))
            {
                switch ((StaticTextLabelTopBottomPosition)value)
                {
                    case StaticTextLabelTopBottomPosition.Top:
                        return TopMarginTextInfo;
                    case StaticTextLabelTopBottomPosition.Bottom:
                        return BottomMarginTextInfo;
                }
            }
            // Reached for null, for other types, and for members without a caption.
            return string.Empty;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns the base class's Instance member to XAML.
            return Instance;
        }
    }
}
