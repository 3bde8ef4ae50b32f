using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC
{
	/// <summary>
	/// 表示 <see cref="EthernetPLCModel"/> 中，仅标识符类型的位置信息。
	/// </summary>
	public class EthernetPLCLocationTable
	{
		/// <summary>
		/// 地址来源
		/// </summary>
		[NotNull]
		public static IdentityLocationFrame HMIAddressSource = new IdentityLocationFrame(nameof(HMIAddressSource));


		/// <summary>
		/// 以太网内置PLC的端口
		/// </summary>
		[NotNull]
		public static IdentityLocationFrame IPPort = new IdentityLocationFrame(nameof(EthernetPLCModel.IPPort));

		/// <summary>
		/// 设备站号地址
		/// </summary>
		[NotNull]
		public static IdentityLocationFrame AddressOfStationNo = new IdentityLocationFrame(nameof(EthernetPLCModel.AddressOfStationNo));
	}
}
