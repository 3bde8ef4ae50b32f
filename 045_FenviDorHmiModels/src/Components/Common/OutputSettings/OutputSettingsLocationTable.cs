/*
 * Supplies the location frame that names the output address; each read builds a fresh frame
 * instance.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.OutputSettings
{
    public static class OutputSettingsLocationTable
    {
        public static IdentityLocationFrame OutputAddress
        {
            get { return new IdentityLocationFrame("OutputAddress"); }
        }
    }
}
