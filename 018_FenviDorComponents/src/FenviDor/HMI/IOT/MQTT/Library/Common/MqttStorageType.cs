/*
 * Names where MQTT data can be stored: locally, on an SD card or on a USB drive, each with a
 * display description.
 */
namespace FenviDor.HMI.IOT.MQTT.Library.Common
{
    /// <summary>
    /// 存储位置
    /// </summary>
    public enum MqttStorageType
    {
        [System.ComponentModel.Description("本地")]
        Locality,
        [System.ComponentModel.Description("SD卡")]
        SDCard,
        [System.ComponentModel.Description("U盘")]
        UDisk,
    }
}
