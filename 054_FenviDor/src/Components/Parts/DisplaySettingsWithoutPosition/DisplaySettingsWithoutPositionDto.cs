/*
 * Holds display settings without a position: whether output settings apply, the output settings
 * themselves and a condition control. Each of the three is dropped from the output while it holds
 * its default of false or null.
 */
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Common.OutputSettings;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DisplaySettingsWithoutPosition
{
	[DataContract(Name = "DisplaySettingsWithoutPosition", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class DisplaySettingsWithoutPositionDto
	{
		[DataMember(Name = "CanOutputSettings",EmitDefaultValue = false)]
		public bool CanOutputSettings { get; set; }

		[DataMember(Name = "OutputSettings",EmitDefaultValue = false)]
		public OutputSettingsDto OutputSettings { get; set; }

		[DataMember(Name = "ConditionControl", EmitDefaultValue = false)]
		public ConditionControlDto ConditionControl { get; set; }
	}
}
