using System.Windows.Media;

namespace FenviDor.Services
{
    /// <summary>
    /// Finds the font files of the font families that texts name, and the default font.
    /// </summary>
    public interface IFontFileService
    {
        string DefaultFontDisplayName { get; }

        FontFamily DefaultFontFamily { get; }

        /// <summary>
        /// The file of the font family.
        /// </summary>
        string GetFontFile(string fontFamily);

        bool IsFontAvailable(string fontFamily);

        bool IsFontIdValid(string fontFamily);
    }
}
