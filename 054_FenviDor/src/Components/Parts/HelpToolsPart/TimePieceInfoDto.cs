/*
 * Assembles a time piece component from its normal info, function info, graph properties and
 * display settings on top of ComponentBaseDto. Base members are written first. None of these four
 * members has an Order, so they follow alphabetically by name.
 */
using FenviDor.Components.Parts.SwitchPart;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
	[DataContract(Name = "TimePieceInfo", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class TimePieceInfoDto : ComponentBaseDto
	{
		[DataMember(Name = "TimePieceNormalInfo", EmitDefaultValue = false)]
		public TimePieceNormalInfoDto TimePieceNormalInfo { get; set; }

		[DataMember(Name = "TimePieceFunctionInfo", EmitDefaultValue = false)]
		public TimePieceFunctionInfoDto TimePieceFunctionInfo { get; set; }

		[DataMember(Name = "GraphProperty", EmitDefaultValue = false)]
		public GraphPropertyInfoDto GraphProperty { get; set; }

		[DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
		public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }
	}
}
