/*
 * Serializable form of the memory-clearing flags, read and written through
 * DataContractSerializerHelper.
 */
namespace FenviDor.Build.Views
{
    using System.Runtime.Serialization;

    [DataContract(Name = "ClearMemorySetting", Namespace = "http://schemas.torvoto.com/fs/Settings/ClearMemorySetting")]
    public class ClearMemorySettingDto
    {

        /// <summary>
        /// Because EmitDefaultValue is false, a false flag is left out of the XML, and an absent
        /// member reads back as false.
        /// </summary>
        [DataMember(Name = "IsSystemOptimize", EmitDefaultValue = false)]
        public bool IsSystemOptimize { get; set; }

        [DataMember(Name = "IsClearUndo", EmitDefaultValue = false)]
        public bool IsClearUndo
        {
            get;
            set;
        }

        [DataMember(Name = "IsClearWindows", EmitDefaultValue = false)]
        public bool IsClearWindows
        {
            get;
            set;
        }

    }
}
