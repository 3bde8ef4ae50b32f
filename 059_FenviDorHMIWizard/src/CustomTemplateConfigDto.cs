/*
 * Holds a template's custom startup-screen settings. DataContractSerializer writes them under the
 * CustomTemplateConfig name and the given namespace.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMIWizard
{
    [DataContract(Name = "CustomTemplateConfig", Namespace = "http://schemas.hmivendor.example/studio/hmitpl/oem")]
    public class CustomTemplateConfigDto
    {
        /// <summary>
        /// With EmitDefaultValue false, a false flag, null file name or 0.0 size is left out of the
        /// serialized output.
        /// </summary>
        [DataMember(Name = "CustomStartup", EmitDefaultValue = false)]
        public bool CustomStartup { get; set; }
        [DataMember(Name = "StartupImageFileName", EmitDefaultValue = false)]
        public string StartupImageFileName { get; set; }
        [DataMember(Name = "StartupImageWidth", EmitDefaultValue = false)]
        public double StartupImageWidth { get; set; }
        [DataMember(Name = "StartupImageHeight", EmitDefaultValue = false)]
        public double StartupImageHeight { get; set; }


    }
}
