using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Condition
{
	/// <summary>
	/// 非表示/输入不可/使用者层次 条件
	/// </summary>
	[DataContract(
			Name = "ConditionControl",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class ConditionControlDto
	{
		/// <summary>
		/// 目标的动作条件
		/// </summary>
		[DataMember(Name = "EffectiveType", EmitDefaultValue = false)]
		public EffectiveTypeDto EffectiveType { get; set; }
		/// <summary>
		/// 非表示/输入不可条件
		/// </summary>
		[DataMember(Name = "EffectiveCondition", EmitDefaultValue = false)]
		public EffectiveConditionDto EffectiveCondition { get; set; }
		/// <summary>
		/// 手动显示 (display, flash, acousto-optic); not part of the saved form
		/// </summary>
		public ManualDisplayDto ManualDisplay { get; set; }
	}
	
}
