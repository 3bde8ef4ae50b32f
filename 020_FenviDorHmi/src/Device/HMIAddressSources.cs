/*
 * Where the HMI address comes from: IP or FlexLink.
 */
namespace FenviDor.Hmi.Device
{
    public enum HMIAddressSources
    {
        IP,
        FlexLink,
    }
}
