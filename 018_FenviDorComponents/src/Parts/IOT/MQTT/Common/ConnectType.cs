
/*
 * Names the MQTT connection types, plain TCP or encrypted TCP, as their descriptions say.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 连接类型
    /// </summary>
    public enum ConnectType
    {
        [System.ComponentModel.Description("TCP连接")]
        TCPCConnect,
        [System.ComponentModel.Description("TCP加密连接")]
        TCPThicken,
    }
}
