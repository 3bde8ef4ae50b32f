/*
 * Data contract for the record-clearing settings file. The contract and member names are the XML
 * element names, so changing any of them means existing files no longer match.
 */
using System.Runtime.Serialization;
namespace FenviDor.Build.Views
{
    [DataContract(Name = "ClearRecordSettings", Namespace = "http://schemas.vendor.example/fs/Settings/ClearRecordSettings")]
    public class ClearRecordSettingsDto
    {
        /// <summary>
        /// When a member is absent from the XML, its setter is not called, so these fields keep
        /// their implicit false and that becomes the value read back.
        /// </summary>
        private bool isClearRw;
        private bool isClearRecipe;
        private bool isClearHistoryData;
        private bool isClearSpecialReg;

        /// <summary>
        /// With EmitDefaultValue = false, a false flag is not written. Deserialization then finds
        /// no element and keeps the default false, which matches what was saved.
        /// </summary>
        [DataMember(Name = "IsClearRw", EmitDefaultValue = false)]
        public bool IsClearRw
        {
            get
            {
                return isClearRw;
            }
            set
            {
                isClearRw = value;
            }
        }

        [DataMember(Name = "IsClearRecipe", EmitDefaultValue = false)]
        public bool IsClearRecipe
        {
            get
            {
                return isClearRecipe;
            }
            set
            {
                isClearRecipe = value;
            }
        }

        [DataMember(Name = "IsClearHistoryData", EmitDefaultValue = false)]
        public bool IsClearHistoryData
        {
            get
            {
                return isClearHistoryData;
            }
            set
            {
                isClearHistoryData = value;
            }
        }

        [DataMember(Name = "IsClearSpecialReg", EmitDefaultValue = false)]
        public bool IsClearSpecialReg
        {
            get
            {
                return isClearSpecialReg;
            }
            set
            {
                isClearSpecialReg = value;
            }
        }
    }
}
