using System.Runtime.Serialization;

namespace FenviDor.Components.Common.NumericLimit
{
	/// <summary>
	/// 数值极限
	/// </summary>
	[DataContract(
			Name = "NumericLimit",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class NumericLimitDto
	{
		/// <summary>
		/// 变量上下限
		/// </summary>
		[DataMember(Name = "UseLimit", EmitDefaultValue = false)]
		public bool UseLimit { get; set; }
		/// <summary>
		/// 设置最小限界
		/// </summary>
		[DataMember(Name = "MinLimit", EmitDefaultValue = false)]
		public VariableDto MinLimit { get; set; }
		/// <summary>
		/// 显示超出极限时的最小值
		/// </summary>
		[DataMember(Name = "OverflowMinValue", EmitDefaultValue = false)]
		public bool OverflowMinValue { get; set; }
		/// <summary>
		/// 超出极限时的最小颜色
		/// </summary>
		[DataMember(Name = "OverflowMinColor", EmitDefaultValue = false)]
		public string OverflowMinColor { get; set; }
		/// <summary>
		/// 超出极限时的最小值闪烁
		/// </summary>
		[DataMember(Name = "OverflowMinBlink", EmitDefaultValue = false)]
		public bool OverflowMinBlink { get; set; }
		/// <summary>
		/// 设置最大限界
		/// </summary>
		[DataMember(Name = "MaxLimit", EmitDefaultValue = false)]
		public VariableDto MaxLimit { get; set; }
		/// <summary>
		/// 显示超出极限时的最大值
		/// </summary>
		[DataMember(Name = "OverflowMaxValue", EmitDefaultValue = false)]
		public bool OverflowMaxValue { get; set; }
		/// <summary>
		/// 超出极限时的最大颜色
		/// </summary>
		[DataMember(Name = "OverflowMaxColor", EmitDefaultValue = false)]
		public string OverflowMaxColor { get; set; }
		/// <summary>
		/// 超出极限时的最大值闪烁
		/// </summary>
		[DataMember(Name = "OverflowMaxBlink", EmitDefaultValue = false)]
		public bool OverflowMaxBlink { get; set; }
	}
}
