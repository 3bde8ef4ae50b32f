/*
 * Supplies the project configuration and fixes the default font name once, at construction, from
 * the Source of the font service's default font family.
 */
using FenviDor.Hmi.Project;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    class HmiProjectConfigurations : IHmiProjectConfigurations
    {
        public string DefaultFontName { get; private set; }

        public HmiProjectConfigurations()
        {
            DefaultFontName = FontFileService.DefaultFontFamily.Source;
        }
    }
}
