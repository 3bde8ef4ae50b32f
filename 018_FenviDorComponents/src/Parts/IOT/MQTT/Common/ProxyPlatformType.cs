/*
 * Names the proxy platform types; it has one member, with value 0.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 代理平台类型
    /// </summary>
    public enum ProxyPlatformType
    {
        Torvoto
    }
}
