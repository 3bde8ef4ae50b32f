/*
 * Gives the value types of a data transfer: Int, LongInt, Float or String. The contract name
 * stored in data is SwitchDataType, which differs from the C# name.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The data type for data transfer.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchDataType")]
    public enum TransferDataTypeDto
    {
        [EnumMember(Value = "Int")]
        Int = 0,
        [EnumMember(Value = "LongInt")]
        LongInt = 1,
        [EnumMember(Value = "Float")]
        Float = 2,
        [EnumMember(Value = "String")]
        String = 3,
    }
}
