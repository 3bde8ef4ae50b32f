/*
 * Holds the frame that names the unit address in table normal location paths.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

#region

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Table.Normal
{
    public class TableNormalLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame UnitAddressInfo = new IdentityLocationFrame("UnitAddressInfo");
    }
}
