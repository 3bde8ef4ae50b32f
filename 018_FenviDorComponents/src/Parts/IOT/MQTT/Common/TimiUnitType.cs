/*
 * Names the time units, seconds or milliseconds, described as s and ms.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 时间单位
    /// </summary>
    public enum TimiUnitType
    {
        [System.ComponentModel.Description("s")]
        s,
        [System.ComponentModel.Description("ms")]
        ms,
    }
}
