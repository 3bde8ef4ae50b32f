/*
 * Pairs a flag for sharing the display setting with a condition control. A false flag or a null
 * condition is left out of the output.
 */
using FenviDor.Components.Common.Condition;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.CommunicationSetting
{
	[DataContract(Name = "CommunicationSetting", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class CommunicationSettingDto
	{
		[DataMember(Name = "IsSameDisplaySetting", EmitDefaultValue = false)]
		public bool IsSameDisplaySetting { get; set; }

		[DataMember(Name="ConditionControl",EmitDefaultValue = false)]
		public ConditionControlDto ConditionControl { get; set; }
	}
}
