/*
 * Two modes: a constant, value zero, or an address info, one.
 */
namespace FenviDor.Models.HMI
{
    public enum TypeModeType
    {
        Constant = 0,
        AddressInfo = 1
    }
}
