using System.ComponentModel;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// The explicit values 0 and 1 keep members stable.
    /// </summary>
    public enum AddressFunctionType
    {
        [Description("发布监控点数据")]
        Publishmonitorin = 0,
        [Description("写监控点数据")]
        WriteMonitorin = 1,
        // The internal-variable functions 019's address label view lists (read from the
        // internal variables' Function column by name).
        加工模式,
        工作状态,
    }
}
