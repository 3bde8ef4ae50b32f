/*
 * Selects the clock source: the HMI's own clock or an external device.
 */
namespace FenviDor.Hmi.Configurations
{
    public enum ClockSourceType
    {
        HMIIntrinsicClock,
        ExternalDevice
    }
}
