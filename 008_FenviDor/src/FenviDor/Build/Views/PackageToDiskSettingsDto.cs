/*
 * Serializable settings record for packaging to disk: build number, target folder and package
 * rule. With EmitDefaultValue false, a zero, null or default value is left out when written.
 */
using System.Runtime.Serialization;

namespace FenviDor.Build.Views
{
  [DataContract(Name = "PackageToDiskSettings", Namespace = "http://schemas.vendor.example/fs/Settings/PackageToDiskSettings")]
  public class PackageToDiskSettingsDto
  {
    [DataMember(Name = "BuildNumber", EmitDefaultValue = false)]
    public int BuildNumber { get; set; }

    [DataMember(Name = "FolderPath", EmitDefaultValue = false)]
    public string FolderPath { get; set; }

    [DataMember(Name = "PackageRule", EmitDefaultValue = false)]
    public PackageRule PackageRule { get; set; }
  }
}
