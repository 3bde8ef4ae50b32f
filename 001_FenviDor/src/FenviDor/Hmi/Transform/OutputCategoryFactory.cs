// The importer's value helper for LanguageConfig.HmiLanguageConfigConverter and HmiWindowTransform.HmiWindowConverter,
// in the namespace both see.
using System.Globalization;
using FenviDor.Models.HMI;
using FenviDor.Workbench;
using ICSharpCode.AvalonEdit.Highlighting;

namespace FenviDor.Hmi
{
    /// <summary>
    ///     Turns legacy FD2000 values into this format's, reporting what can't be read to the output.
    /// </summary>
    internal static class OutputCategoryFactory
    {
        private const string Black = "#FF000000";

        /// <summary>
        ///     A legacy colour ("#a0a0a4" or "#FFFFFFFF") as "#AARRGGBB"; one that can't be read is reported and gives black.
        /// </summary>
        public static string GetColor(string color, IOutputCategory outputCategory)
        {
            string hex = color == null ? string.Empty : color.Trim().TrimStart('#');
            uint value;
            if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                return "#" + (hex.Length == 6 ? "FF" : string.Empty) + hex.ToUpperInvariant();
            outputCategory.AppendLine((RichText)string.Format("Colour not recognised: \"{0}\", black is used.", color));
            return Black;
        }

        /// <summary>
        ///     A legacy font colour, read as <see cref="GetColor"/> reads it.
        /// </summary>
        public static string GetFontColor(string color, IOutputCategory outputCategory)
        {
            return GetColor(color, outputCategory);
        }

        /// <summary>
        ///     A legacy font name; none gives the default font.
        /// </summary>
        public static string GetFontName(string name)
        {
            return string.IsNullOrWhiteSpace(name) ? FontInfoDto.Default().FontName : name.Trim();
        }
    }
}
