/*
 * Serializable form of the four record-clearing flags, read and written by ClearRecordSettings.
 */
namespace FenviDor.Build.Views
{
    using System.Runtime.Serialization;

    [DataContract(Name = "ClearRecordSettings", Namespace = "http://schemas.torvoto.com/fs/Settings/ClearRecordSettings")]
    public class ClearRecordSettingsDto
    {

        /// <summary>
        /// False flags are omitted from the XML and read back as false, so only a missing file
        /// yields the all-true defaults.
        /// </summary>
        [DataMember(Name = "IsClearRw", EmitDefaultValue = false)]
        public bool IsClearRw { get; set; }

        [DataMember(Name = "IsClearRecipe", EmitDefaultValue = false)]
        public bool IsClearRecipe { get; set; }

        [DataMember(Name = "IsClearHistoryData", EmitDefaultValue = false)]
        public bool IsClearHistoryData { get; set; }

        [DataMember(Name = "IsClearSpecialReg", EmitDefaultValue = false)]
        public bool IsClearSpecialReg { get; set; }
    }
}
