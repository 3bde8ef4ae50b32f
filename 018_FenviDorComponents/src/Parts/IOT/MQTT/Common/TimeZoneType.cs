/*
 * Names the timestamp time zones: UTC, described as the default, or Asia/Shanghai.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 时区格式
    /// </summary>
    public enum TimeZoneType
    {
        [System.ComponentModel.Description("Default(UTC)")]
        UTC,
        [System.ComponentModel.Description("Asia/Shanghai")]
        Shanghai,
    }
}
