using System.Runtime.Serialization;

using FenviDor.Hmi.Address;

namespace FenviDor.Components.Common.OutputSettings
{
	/// <summary>
	/// 输出设置
	/// </summary>
	[DataContract(
		Name = "OutputSettings",
		Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class OutputSettingsDto
	{
		/// <summary>
		/// 使用输出
		/// </summary>
		[DataMember(Name = "UseOutput", EmitDefaultValue = false)]
		public bool UseOutput { get; set; }
		/// <summary>
		/// 用途使用状况
		/// </summary>
		[DataMember (Name="Usage", EmitDefaultValue = false)]
		public OutputSettingsUsageDto Usage { get; set; }
	}

	/// <summary>
	/// 输出设置用途使用状况
	/// </summary>
	[DataContract (
		Name = "OutputSettingsUsage",
		Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class OutputSettingsUsageDto
	{
		/// <summary>
		/// 输出座标
		/// </summary>
		[DataMember(Name = "OutputPosition", EmitDefaultValue = false)]
		public bool OutputPosition { get; set; }
		/// <summary>
		/// 输出尺寸
		/// </summary>
		[DataMember (Name= "OutputSize", EmitDefaultValue = false)]
		public bool OutputSize { get; set; }
		/// <summary>
		/// 输出指定地址
		/// </summary>
		[DataMember (Name= "OutputAddress", EmitDefaultValue = false)]
		public AddressDto OutputAddress { get; set; }
	}
}
