/*
 * Defines the serialized shape of ClearMemorySetting. The DataContract and DataMember names fix
 * the XML element names in the settings file, so renaming them stops existing files from matching.
 */
using System.Runtime.Serialization;
namespace FenviDor.Build.Views
{
    [DataContract(Name = "ClearMemorySetting", Namespace = "http://schemas.vendor.example/fs/Settings/ClearMemorySetting")]
    public class ClearMemorySettingDto
    {
        private bool isSystemOptimize;
        private bool isClearUndo;
        private bool isClearWindows;

        /// <summary>
        /// EmitDefaultValue = false leaves a false flag out of the written XML. On reading, an
        /// absent element leaves the field at false, so the value still round-trips.
        /// </summary>
        [DataMember(Name = "IsSystemOptimize", EmitDefaultValue = false)]
        public bool IsSystemOptimize
        {
            get
            {
                return isSystemOptimize;
            }
            set
            {
                isSystemOptimize = value;
            }
        }

        [DataMember(Name = "IsClearUndo", EmitDefaultValue = false)]
        public bool IsClearUndo
        {
            get
            {
                return isClearUndo;
            }
            set
            {
                isClearUndo = value;
            }
        }

        [DataMember(Name = "IsClearWindows", EmitDefaultValue = false)]
        public bool IsClearWindows
        {
            get
            {
                return isClearWindows;
            }
            set
            {
                isClearWindows = value;
            }
        }
    }
}
