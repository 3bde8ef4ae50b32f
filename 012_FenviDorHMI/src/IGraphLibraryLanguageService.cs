/*
 * Declares lookups for localized system graph category and graph names, using either the current
 * language or an explicit language code.
 */
using Torvoto.Annotations;

namespace FenviDor.HMI
{
    public interface IGraphLibraryLanguageService
    {
        string GetSystemCategoryName([NotNull] string name);
        string GetSystemCategoryName([NotNull] string name, [NotNull] string languageCode);
        string GetSystemGrpahName(string catergoryName, [NotNull] string name);
        string GetSystemGrpahName(string catergoryName, [NotNull] string name, [NotNull] string languageCode);
    }
}
