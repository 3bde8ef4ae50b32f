using FenviDor.Locating;

namespace FenviDor.Hmi.AddressLabel
{
    /// <summary>
    /// Location frame that identifies the address label library by the fixed key
    /// "AddressLabelLibrary".
    /// </summary>
    public sealed class AddressLabelLocationFrame : IdentityLocationFrame
    {
        public AddressLabelLocationFrame()
            : base("AddressLabelLibrary")
        {
        }

        public override LocationFrame Clone()
        {
            return new AddressLabelLocationFrame();
        }
    }
}
