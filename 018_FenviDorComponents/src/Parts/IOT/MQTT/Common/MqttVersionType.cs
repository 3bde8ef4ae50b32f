/*
 * Names the MQTT protocol versions; through their descriptions, A stands for 3.1 and B for 3.1.1.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// mqtt协议版本
    /// </summary>
    public enum MqttVersionType
    {
        [System.ComponentModel.Description("3.1")]
        A,
        [System.ComponentModel.Description("3.1.1")]
        B,
    }
}
