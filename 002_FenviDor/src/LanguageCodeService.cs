/*
 * Returns ResourceService.Language as a string, registered under the service name
 * GetCurrentLanguage.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor
{
    public class LanguageCodeService
    {
        [Service("GetCurrentLanguage")]
        public static string GetCurrentLanguage()
        {
            return ResourceService.Language;
        }
    }
}
