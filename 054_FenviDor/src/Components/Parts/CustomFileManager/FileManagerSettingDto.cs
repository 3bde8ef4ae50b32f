/*
 * Configures how the file manager is triggered and named. It holds a trigger address and type, an
 * auto-reset flag, a flag for taking the file name from an address, that address, and a format
 * string.
 */
using FenviDor.Hmi.Address;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.CustomFileManager
{
	[DataContract(Name = "FileManagerSetting", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class FileManagerSettingDto
	{
		[DataMember(Name = "TriggerAddress", EmitDefaultValue = false)]
		public AddressDto TriggerAddress { get; set; }

		[DataMember(Name="TriggerType",EmitDefaultValue = false)]
		public TriggerTypeDto TriggerType { get; set; }

		[DataMember(Name = "IsAutoReset", EmitDefaultValue = false)]
		public bool IsAutoReset { get; set; }

		/// <summary>
		/// FileNameAddress and FileFormatStr are independent members. Each is serialized whenever
		/// it is non-null, whatever UseVariableFileName holds.
		/// </summary>
		[DataMember(Name = "UseVariableFileName", EmitDefaultValue = false)]
		public bool UseVariableFileName { get; set; } = false;

		[DataMember(Name = "FileNameAddress", EmitDefaultValue = false)]
		public AddressDto FileNameAddress { get; set; }

		[DataMember(Name="FileFormatStr",EmitDefaultValue = false)]
		public string FileFormatStr { get; set; }
	}
}
