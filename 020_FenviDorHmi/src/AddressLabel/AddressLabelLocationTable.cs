using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.AddressLabel
{
    /// <summary>
    /// Frame names of an address label's parts in search results: after the label's id frame,
    /// Address names the label's address.
    /// </summary>
    public class AddressLabelLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame Address = new IdentityLocationFrame("Address");
    }
}
