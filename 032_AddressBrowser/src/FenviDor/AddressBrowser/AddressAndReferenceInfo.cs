using FenviDor.Models.HMI;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// One row of the list under the block grid: an address in use, or an address label.
    /// </summary>
    public class AddressAndReferenceInfo
    {
        public AddressAndReferenceInfo(AddressInfo address)
        {
            Address = address;
        }

        public AddressAndReferenceInfo(AddressLabelInfo labelInfo)
        {
            LabelInfo = labelInfo;
            Address = labelInfo.AddressInfo;
        }

        public AddressInfo Address { get; private set; }

        public AddressLabelInfo LabelInfo { get; private set; }

        public bool IsLabel
        {
            get { return LabelInfo != null; }
        }
    }
}
