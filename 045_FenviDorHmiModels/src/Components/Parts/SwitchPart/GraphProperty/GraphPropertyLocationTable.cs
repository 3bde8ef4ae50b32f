/*
 * Holds the shared Graph identity frame that the checker and the location manager both use.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty
{
    public static class GraphPropertyLocationTable
    {
        public static IdentityLocationFrame Graph = new IdentityLocationFrame("Graph");
    }
}
