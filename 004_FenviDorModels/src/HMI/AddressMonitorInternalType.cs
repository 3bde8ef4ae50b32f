using System.ComponentModel;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Monitor and Internal keep fixed values 0 and 1.
    /// </summary>
    public enum AddressMonitorInternalType
    {
        [Description("监控点")]
        Monitor = 0,
        [Description("内部变量")]
        Internal = 1,
        // Written by 018's MQTT connection (Write) and data configuration (Bit), which save them as they are.
        Write,
        Bit,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        Blue,
        Variable,
        String,
        RawPlcValue
    }
}
