/*
 * Names the location frame for a localized text's library id, built anew on each read.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.LocalizedLanguage
{
    public class LocalizedTextsDataLocationTable
    {
        public static IdentityLocationFrame LocalizedTextLibId => new IdentityLocationFrame("LocalizedTextLibId");
    }
}
