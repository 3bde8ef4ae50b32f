/*
 * Lists the two communication types, network and serial port, each tagged with a ResourceKey
 * attribute naming its resource.
 */
namespace FenviDor.HMIWizard.Views
{
	/// <summary>
	/// 通讯类型
	/// </summary>
	public enum ServiceType
	{
		[Torvoto.Obdetor.Commons.Windows.ResourceKey("FenviDor.HMIWizard.Views.ServiceType.NetService")]
		NetService = 0,
		[Torvoto.Obdetor.Commons.Windows.ResourceKey("FenviDor.HMIWizard.Views.ServiceType.SerialPortService")]
		SerialPortService = 1
	}
}
