using System;
using System.Runtime.Serialization;

using FenviDor.Components.Parts;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Common.GuiExport
{
	/// <summary>
	/// 输出记录(新)
	/// </summary>
	[DataContract(
			Name = "GuiExport",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class GuiExportDto
	{
		/// <summary>
		/// 使用输出
		/// </summary>
		[DataMember(Name = "UseExport", EmitDefaultValue = false)]
		public bool UseExport { get; set; }
		/// <summary>
		/// 输出触发对象
		/// </summary>
		[DataMember(Name = "TriggerAddress", EmitDefaultValue = false)]
		public AddressDto TriggerAddress { get; set; }
		/// <summary>
		/// 输出指定位置
		/// </summary>
		[DataMember(Name = "LocationType", EmitDefaultValue = false)]
		public FenviDor.Components.Parts.CSVExportLocationTypeDto LocationType { get; set; }
		/// <summary>
		/// 保存地点
		/// </summary>
		[DataMember(Name = "SaveTargetType", EmitDefaultValue = false)]
		public FenviDor.Components.Parts.CSVSaveTargetTypeDto SaveTargetType { get; set; }
		/// <summary>
		/// 路径设定
		/// </summary>
		[DataMember(Name = "PositionAddress", EmitDefaultValue = false)]
		public AddressDto PositionAddress { get; set; }
		/// <summary>
		/// 支持子目录
		/// </summary>
		[DataMember(Name = "UseRegSubDir", EmitDefaultValue = false)]
		public bool UseRegSubDir { get; set; }
		/// <summary>
		/// 子目录(dir)
		/// </summary>
		[DataMember(Name = "SubDir", EmitDefaultValue = false)]
		public string SubDir { get; set; }
		/// <summary>
		/// 子目录(地址)
		/// </summary>
		[DataMember(Name = "SubDirAddress", EmitDefaultValue = false)]
		public AddressDto SubDirAddress { get; set; }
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
		/// <summary>
		/// 保存方法(每次/置顶)
		/// </summary>
		[DataMember(Name = "SaveMethod", EmitDefaultValue = false)]
		public FenviDor.Models.HMI.HistoryDataSaveMethodDto SaveMethod { get; set; }
		/// <summary>
		/// 使用自定义档名
		/// </summary>
		[DataMember(Name = "UseCustomFileName", EmitDefaultValue = false)]
		public bool UseCustomFileName { get; set; }
		/// <summary>
		/// 自定义档名地址
		/// </summary>
		[DataMember(Name = "CustomFileNameAddress", EmitDefaultValue = false)]
		public AddressDto CustomFileNameAddress { get; set; }
		/// <summary>
		/// 使用密码
		/// </summary>
		[DataMember(Name = "UsePassword", EmitDefaultValue = false, Order = 1)]
		public bool UsePassword { get; set; }
		/// <summary>
		/// 密码
		/// </summary>
		[DataMember(Name = "Password", EmitDefaultValue = false, Order = 1)]
		public string Password { get; set; }
		/// <summary>
		/// 图表Version
		/// </summary>
		[DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
		public int Version { get; set; }
		/// <summary>
		/// 输出时显示名称
		/// </summary>
		[DataMember(Name = "DisplayExportName", EmitDefaultValue = false, Order = 1)]
		public string DisplayExportName { get; set; }
	}
}
