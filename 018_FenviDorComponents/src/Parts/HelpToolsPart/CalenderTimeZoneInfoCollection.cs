/*
 * Declares an internal class whose only member is a parameterless constructor.
 */
using Csla;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    class CalenderTimeZoneInfoCollection
    {
        public CalenderTimeZoneInfoCollection()
        { }
    }
}
