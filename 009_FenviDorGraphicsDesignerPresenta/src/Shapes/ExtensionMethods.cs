/*
 * Supplies an extension that turns a FontParameter into a WPF FormattedText, taking family,
 * italic, bold and colour from the parameter.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Media;

    using Torvoto.Annotations;

    /// <summary>
    /// ExtensionMethods
    /// </summary>
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Gets the formatted text.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">font</exception>
        [NotNull]
        public static FormattedText GetFormattedText([NotNull] this FontParameter font, string text)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            // FontSize is read as points and converted to WPF units by 96/72, so 12 becomes 16.
            // Text is laid out left to right in the current culture, with normal stretch.
            return new FormattedText(
                text,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(
                    new System.Windows.Media.FontFamily(font.FontName),
                    font.IsItalic ? FontStyles.Italic : FontStyles.Normal,
                    font.IsBold ? FontWeights.Bold : FontWeights.Normal,
                    FontStretches.Normal),
                font.FontSize * 96.0 / 72.0,
                new System.Windows.Media.SolidColorBrush(font.FontColor));
        }
    }
}
