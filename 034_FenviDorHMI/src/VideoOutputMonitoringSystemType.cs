/*
 * Lists the two analog video standards for video output, PAL and NTSC.
 */
namespace FenviDor.HMI
{
    public enum VideoOutputMonitoringSystemType
    {
        PAL,
        NTSC
    }
}
