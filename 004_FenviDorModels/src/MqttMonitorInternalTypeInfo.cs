/*
 * Monitor (0) and Internal (1), each with a Description text.
 */
using System.ComponentModel;

namespace FenviDor.Models
{
    public enum MqttMonitorInternalTypeInfo
    {
        [Description("监控点")]
        Monitor = 0,
        [Description("内部变量")]
        Internal = 1,
    }
}
