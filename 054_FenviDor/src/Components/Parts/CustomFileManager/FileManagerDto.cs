/*
 * Switches the file manager on and carries its settings. When UseFileManager is false and the
 * settings are null, neither element is written.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.CustomFileManager
{
	[DataContract(Name = "FileManager", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class FileManagerDto
	{
		[DataMember(Name="UseFileManager",EmitDefaultValue = false)]
		public bool UseFileManager { get; set; }

		[DataMember(Name = "FileManagerSetting", EmitDefaultValue = false)]
		public FileManagerSettingDto FileManagerSetting { get; set; }
	}
}
