namespace FenviDor.Models.HMI
{
	using FenviDor.Hmi.AddressLabel;
	using System.Collections.Generic;
	/// <summary>
	/// 工程地址标签库和对应rtu关系信息
	/// </summary>
	public class AddressLabelsWithRTUInfo
	{
		/// <summary>
		/// 地址标签信息接口集合
		/// </summary>
		public IEnumerable<IAddressLabel> AddressLabels { get; set; }

		/// <summary>
		/// Rtu
		/// </summary>
		public FL5AddressLabelRTUInfoDto Rtu { get; set; }
	}
}
