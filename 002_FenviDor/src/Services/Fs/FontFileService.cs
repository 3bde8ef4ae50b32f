using System.Windows.Media;
using Torvoto.Infrastructure;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the font files of the font families (the registered IFontFileService).
    /// </summary>
    public static class FontFileService
    {
        private static IFontFileService Service
        {
            get { return IoC.Resolve<IFontFileService>(); }
        }

        public static FontFamily DefaultFontFamily
        {
            get { return Service.DefaultFontFamily; }
        }

        public static string GetFontFile(string fontFamily)
        {
            return Service.GetFontFile(fontFamily);
        }
    }
}
