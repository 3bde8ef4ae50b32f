/*
 * Names the authentication formats: custom (自定义), or SN, whose description is $SN.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 认证格式类型类型
    /// </summary>
    public enum AuthenticationType
    {
        [System.ComponentModel.Description("自定义")]
        custom,
        [System.ComponentModel.Description("$SN")]
        SN,
    }
}
