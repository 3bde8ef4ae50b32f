using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Components.Common.LineMarkSetting
{
	/// <summary>
	/// 线标记设置
	/// </summary>
	[DataContract(
			Name = "LineMarkSetting",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class LineMarkSettingDto
	{
		/// <summary>
		/// 色
		/// </summary>
		[DataMember(Name = "Color", EmitDefaultValue = false)]
		public string Color { get; set; }
		/// <summary>
		/// 粗细
		/// </summary>
		[DataMember (Name= "Width", EmitDefaultValue = false)]
		public double Width { get; set; }
		/// <summary>
		/// 线种类
		/// </summary>
		[DataMember (Name="DashStyleType", EmitDefaultValue = false)]
		public DashStyleTypeDto DashStyleType { get; set; }
	}
}
