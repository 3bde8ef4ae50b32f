using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// 通讯方式
    /// </summary>
    public enum CommunicationType
    {
        /// <summary>
        /// Each ResourceKey names the display string resource for its value.
        /// </summary>
        [ResourceKey("FenviDor.HMIWizard.CommunicationType.RS232")] RS232 = 0,

        [ResourceKey("FenviDor.HMIWizard.CommunicationType.RS485_4")] RS485_4 = 1,

        [ResourceKey("FenviDor.HMIWizard.CommunicationType.RS485_2")] RS485_2 = 2,

        [ResourceKey("FenviDor.HMIWizard.CommunicationType.CAN")] CAN = 3,

        /// <summary>
        /// None has no resource key and the value 4, after the serial and CAN options.
        /// </summary>
        None = 4,

        // The work mode 056's ExchangeComPortViewModel falls a port back to when its new port lacks the old mode.
        USB
    }
}
