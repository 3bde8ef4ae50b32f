using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Common.DotMarkSetting
{
	/// <summary>
	/// 小圆点设置
	/// </summary>
	[DataContract(
			Name = "DotMarkSetting",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class DotMarkSettingDto
	{
		/// <summary>
		/// 色
		/// </summary>
		[DataMember(Name = "Color", EmitDefaultValue = false)]
		public string Color { get; set; }
		/// <summary>
		/// 大小
		/// </summary>
		[DataMember(Name = "Size", EmitDefaultValue = false)]
		public int Size { get; set; }
		/// <summary>
		/// 种类
		/// </summary>
		[DataMember(Name = "PointType", EmitDefaultValue = false)]
		public PointTypeDto PointType { get; set; }
	}
}
