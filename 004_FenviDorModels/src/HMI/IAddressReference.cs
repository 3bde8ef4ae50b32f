/*
 * Readable AddressInfo reference with an extra change event for key properties.
 */
using System.ComponentModel;
using FenviDor.Reference;

namespace FenviDor.Models.HMI
{
    public interface IAddressReference : IReferenceReadable<AddressInfo>
    {
        event PropertyChangedEventHandler KeyPropertyChanged;
    }
}
