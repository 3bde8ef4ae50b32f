/*
 * Defines a time piece's duration as second, minute, hour and day numbers. Flags enable the
 * minute, hour and day parts, and the object also holds a startup address and a font.
 */
using FenviDor.Models.HMI;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
	[DataContract(Name = "TimePieceNormalInfo", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class TimePieceNormalInfoDto
	{
		/// <summary>
		/// Unlike the larger units, Second has no Use flag. A null NumberInfoDto for any unit is
		/// simply not written, and a false Use flag is omitted the same way.
		/// </summary>
		[DataMember(Name = "Second", EmitDefaultValue = false)]
		public NumberInfoDto Second { get; set; }

		[DataMember(Name = "UseMinute", EmitDefaultValue = false)]
		public bool UseMinute { get; set; } = false;

		[DataMember(Name = "Minute", EmitDefaultValue = false)]
		public NumberInfoDto Minute { get; set; }

		[DataMember(Name = "UseHour", EmitDefaultValue = false)]
		public bool UseHour { get; set; } = false;

		[DataMember(Name = "Hour", EmitDefaultValue = false)]
		public NumberInfoDto Hour { get; set; }

		[DataMember(Name = "UseDay", EmitDefaultValue = false)]
		public bool UseDay { get; set; } = false;

		[DataMember(Name = "Day", EmitDefaultValue = false)]
		public NumberInfoDto Day { get; set; }

		[DataMember(Name = "StartupAddress", EmitDefaultValue = false)]
		public AddressInfoDto StartupAddress { get; set; }

		[DataMember(Name = "Font", EmitDefaultValue = false)]
		public FontInfoDto Font { get; set; }
	}
}
