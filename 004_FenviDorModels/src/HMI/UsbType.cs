/*
 * Two USB port choices, USB1 as zero and USB2 as one.
 */
namespace FenviDor.Models.HMI
{
    public enum UsbType
    {
        USB1 = 0,
        USB2 = 1
    }
}
