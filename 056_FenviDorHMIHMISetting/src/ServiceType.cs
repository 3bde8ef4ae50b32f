/*
 * Lists the two service kinds, each tagged with a ResourceKey naming its resource entry.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.HMI.HMISetting
{
    public enum ServiceType
    {
        [ResourceKey("FenviDor.HMIWizard.Views.ServiceType.NetService")]
        NetService,
        [ResourceKey("FenviDor.HMIWizard.Views.ServiceType.SerialPortService")]
        SerialPortService
    }
}
