/*
 * Lists seventeen operation attributes of a numeric or character part. They run from display and
 * input kinds, through access modes such as ReadWrite, ReadOnly and WriteOnly, to zero handling
 * such as LeftZero and ZeroFilled. The enum has no Flags attribute, so one field holds exactly one
 * attribute, and a value formed by OR-ing two members matches no EnumMember and fails to
 * serialize. NumericDisplay is the default, and each member is saved by its exact name.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "OperationAttrib",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum OperationAttribDto
    {
        [EnumMember(Value = "NumericDisplay")]
        NumericDisplay,
        [EnumMember(Value = "NumericInput")]
        NumericInput,
        [EnumMember(Value = "CharDisplay")]
        CharDisplay,
        [EnumMember(Value = "CharInput")]
        CharInput,
        [EnumMember(Value = "Const")]
        Const,
        [EnumMember(Value = "Pointer")]
        Pointer,
        [EnumMember(Value = "Plus")]
        Plus,
        [EnumMember(Value = "Dynamic")]
        Dynamic,
        [EnumMember(Value = "ReadWrite")]
        ReadWrite,
        [EnumMember(Value = "ReadOnly")]
        ReadOnly,
        [EnumMember(Value = "DateTimeInput")]
        DateTimeInput,
        [EnumMember(Value = "CodedChange")]
        CodedChange,
        [EnumMember(Value = "WriteOnly")]
        WriteOnly,
        [EnumMember(Value = "NonNumeric")]
        NonNumeric,
        [EnumMember(Value = "LeftZero")]
        LeftZero,
        [EnumMember(Value = "RightZero")]
        RightZero,
        [EnumMember(Value = "ZeroFilled")]
        ZeroFilled,
    }
}
