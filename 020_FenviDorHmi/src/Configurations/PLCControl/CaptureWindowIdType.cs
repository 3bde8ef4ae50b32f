/*
 * Which window to capture: the current one, one set by the PLC, or a selected one.
 */
namespace FenviDor.Hmi.Configurations.PLCControl
{
    public enum CaptureWindowIdType
    {
        CurrentWindow,
        PlcWindow,
        SelectedWindow
    }
}
