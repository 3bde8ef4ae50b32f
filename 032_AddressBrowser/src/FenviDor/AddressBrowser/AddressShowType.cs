/*
 * Two display modes for an address: ShowOccupy or ShowLabel.
 */
namespace FenviDor.AddressBrowser {
    public enum AddressShowType {
        ShowOccupy,
        ShowLabel
    }
}
