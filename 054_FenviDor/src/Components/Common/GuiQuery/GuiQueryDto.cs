using System;
using System.Runtime.Serialization;

using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Common.GuiQuery
{
	/// <summary>
	/// 检索设置
	/// </summary>
	[DataContract(
			Name = "GuiQuery",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class GuiQueryDto
	{
		/// <summary>
		/// 使用检索
		/// </summary>
		[DataMember(Name = "UseQuery", EmitDefaultValue = false)]
		public bool UseQuery { get; set; }
		/// <summary>
		/// 检索类型
		/// </summary>
		[DataMember(Name = "QueryType", EmitDefaultValue = false)]
		public SearchTypeDto QueryType { get; set; }
		/// <summary>
		/// 查询动作
		/// </summary>
		[DataMember(Name = "ControlAddress", EmitDefaultValue = false)]
		public AddressDto ControlAddress { get; set; }
		/// <summary>
		/// 已完成检索
		/// </summary>
		[DataMember(Name = "TriggerAddress", EmitDefaultValue = false)]
		public AddressDto TriggerAddress { get; set; }
		/// <summary>
		/// 检索详细
		/// </summary>
		[DataMember(Name = "SearchAddress", EmitDefaultValue = false)]
		public AddressDto SearchAddress { get; set; }
		/// <summary>
		/// 变数检索关键字的配置地址
		/// </summary>
		[DataMember(Name = "KeywordSearchAddress", EmitDefaultValue = false)]
		public AddressDto KeywordSearchAddress { get; set; }
		/// <summary>
		/// 字检索用拡张配置
		/// </summary>
		[DataMember(Name = "SearchExtensionAddress", EmitDefaultValue = false, Order = 1)]
		public AddressDto SearchExtensionAddress { get; set; }
		/// <summary>
		/// 自由配置地址
		/// </summary>
		[DataMember(Name = "ParameterAddress", EmitDefaultValue = false, Order = 1)]
		public AddressDto ParameterAddress { get; set; }
		/// <summary>
		/// 图表Version
		/// </summary>
		[DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
		public int Version { get; set; }
	}
}
