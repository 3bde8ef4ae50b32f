/*
 * Plain data holder with one settable IsClosed flag, defaulting to false.
 */
namespace FenviDor.HMI.HMISetting
{
    public class CloseDeviceSettingMessage
    {
        public bool IsClosed { get; set; }
    }
}
