/*
 * Configures a stopwatch with addresses to start/stop and reset it, an optional address for its
 * result, and the font it is drawn with.
 */
using FenviDor.Models.HMI;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
	[DataContract(Name = "StopWatchNormalInfo", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class StopWatchNormalInfoDto
	{
		[DataMember(Name = "StartStopAddress", EmitDefaultValue = false)]
		public AddressInfoDto StartStopAddress { get; set; }

		[DataMember(Name = "ResetAddress", EmitDefaultValue = false)]
		public AddressInfoDto ResetAddress { get; set; }

		/// <summary>
		/// The false initializer matches the bool default, so objects built with new and objects
		/// read back by the serializer both start with this flag false.
		/// </summary>
		[DataMember(Name = "IsResultAddress", EmitDefaultValue = false)]
		public bool IsResultAddress { get; set; } = false;

		[DataMember(Name = "ResultAddress", EmitDefaultValue = false)]
		public AddressInfoDto ResultAddress { get; set; }

		[DataMember(Name = "FontSetting", EmitDefaultValue = false)]
		public FontInfoDto FontSetting { get; set; }
	}
}
