/*
 * Holds the build number, target folder and package rule as a data contract, so a serializer can
 * write and read them under fixed member names.
 */
namespace FenviDor.Build.Views
{
    using Composition.Filters;
    using Project;
    using Serialization;
    using Serialization.Dto;
    using Settings;
    using System.Runtime.Serialization;

    [DataContract(Name = "PackageToDiskSettings", Namespace = "http://schemas.vendor.example/fs/Settings/PackageToDiskSettings")]
    public class PackageToDiskSettingsDto
    {
        /// <summary>
        /// With EmitDefaultValue false, a build number of 0 and a null folder or rule are left out
        /// of the written output.
        /// </summary>
        [DataMember(Name = "BuildNumber", EmitDefaultValue = false)]
        public int BuildNumber { get; set; }

        [DataMember(Name = "FolderPath", EmitDefaultValue = false)]
        public string FolderPath { get; set; }

        [DataMember(Name = "PackageRule", EmitDefaultValue = false)]
        public PackageRule PackageRule { get; set; }

        public PackageToDiskSettingsDto()
        {
            this.SetDefaultValue();
        }
    }
}
