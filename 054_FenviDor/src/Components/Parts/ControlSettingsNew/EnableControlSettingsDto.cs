/*
 * Decides when a control may be operated, using a condition control, the response to an invalid
 * operation and an automatic popup flag.
 */
using FenviDor.Components.Common.Condition;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.ControlSettingsNew
{
	[DataContract(Name = "EnableControlSettings", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class EnableControlSettingsDto
	{
		[DataMember(Name="ConditionControl",EmitDefaultValue = false)]
		public ConditionControlDto ConditionControl { get; set; }

		[DataMember(Name="InvalidOperationType",EmitDefaultValue = false)]
		public InvalidOperationTypeDto InvalidOperationType { get; set; }

		/// <summary>
		/// 自动弹出窗口
		/// </summary>
		[DataMember(Name="AutoPopupWindow",EmitDefaultValue = false)]
		public bool AutoPopupWindow { get; set; } = false;
	}
}
