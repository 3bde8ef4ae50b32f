/*
 * Names the MQTT push modes: periodic push, push on change and push on variable change, as their
 * descriptions say.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 推送方式
    /// </summary>
    public enum PushCycleType
    {
        [System.ComponentModel.Description("周期推送")]
        PeriodicPush,
        [System.ComponentModel.Description("变化推送")]
        ChangePush,
        [System.ComponentModel.Description("变量变化推送")]
        VariableChangePush,
    }
}
