using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The data type of the data transfer function.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchDataTransferDataType")]
    public enum SwitchDataTransferDataTypeDto
    {
        /// <summary>
        /// Word is 0, so an unset field of this type defaults to Word.
        /// </summary>
        [EnumMember(Value = "Word")]
        Word = 0,
        [EnumMember(Value = "Bit")]
        Bit = 1,
    }
}
