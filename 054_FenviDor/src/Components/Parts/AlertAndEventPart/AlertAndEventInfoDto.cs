/*
 * Groups the alert-and-event component's settings into one serializable object built on
 * ComponentBaseDto, so the base members are written before these four sections. Each section is a
 * nested DTO and is left out of the output while it is null.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
	[DataContract(Name = "AlertAndEventInfo", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class AlertAndEventInfoDto : ComponentBaseDto
	{
		[DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
		public AlertAndEventNormalInfoDto NormalInfo { get; set; }

		[DataMember(Name = "TableDrawing", EmitDefaultValue = false)]
		public TableDrawingInfoDto TableDrawing { get; set; }

		[DataMember(Name = "QueryInfo", EmitDefaultValue = false)]
		public AlertAndEventQueryInfoDto QueryInfo { get; set; }

		[DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
		public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }
	}
}
