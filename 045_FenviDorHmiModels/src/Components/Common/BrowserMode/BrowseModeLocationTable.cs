/*
 * Supplies the identity frames that name the page and hidden addresses inside a location path;
 * every access builds a new frame.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.BrowserMode
{
    public class BrowseModeLocationTable
    {
        public static IdentityLocationFrame PageAddress
        {
            get { return new IdentityLocationFrame("BrowserMode"); }
        }

        public static IdentityLocationFrame HiddenAddress
        {
            get { return new IdentityLocationFrame("HiddenAddress"); }
        }
    }
}
