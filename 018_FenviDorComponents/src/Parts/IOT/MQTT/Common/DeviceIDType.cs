/*
 * Names how the device name is chosen: SN, described as $SN, or uuid.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// devicename类型
    /// </summary>
    public enum DeviceIDType
    {
        [System.ComponentModel.Description("$SN")]
        SN,
        [System.ComponentModel.Description("uuid")]
        uuid,
    }
}
