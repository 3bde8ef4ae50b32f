using System.Runtime.Serialization;

using FenviDor.Hmi.Address;

namespace FenviDor.Components.Common.GuiImport
{
	/// <summary>
	/// 记录加载(新)
	/// </summary>
	[DataContract(
			Name = "GuiImport",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class GuiImportDto
	{
		/// <summary>
		/// 使用输入
		/// </summary>
		[DataMember(Name = "UseImport", EmitDefaultValue = false)]
		public bool UseImport { get; set; }
		/// <summary>
		/// 输入触发对象
		/// </summary>
		[DataMember(Name = "TriggerAddress", EmitDefaultValue = false)]
		public AddressDto TriggerAddress { get; set; }
		/// <summary>
		/// 路径设定
		/// </summary>
		[DataMember(Name = "PathAddress", EmitDefaultValue = false)]
		public AddressDto PathAddress { get; set; }
		/// <summary>
		/// 使用进度对象
		/// </summary>
		[DataMember(Name = "UseProgress", EmitDefaultValue = false)]
		public bool UseProgress { get; set; }
		/// <summary>
		/// 进度对目标地址
		/// </summary>
		[DataMember(Name = "ProgressAddress", EmitDefaultValue = false)]
		public AddressDto ProgressAddress { get; set; }
	}
}
