/*
 * Normal PDF settings as three flag-plus-address groups: page control with current and total page
 * addresses, adapter control, and zoom control.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.PDF
{
    public interface IPDFNormalModel
    {
        bool UsePageControl { get; }
        IWritableAddress CurrentPageAddress { get; }
        IWritableAddress TotalPageAddress { get; }
        bool UseAdapterControl { get; }
        IWritableAddress AdapterControlAddress { get; }
        bool UseZoom { get; }
        IWritableAddress ZoomControlAddress { get; }
    }
}
