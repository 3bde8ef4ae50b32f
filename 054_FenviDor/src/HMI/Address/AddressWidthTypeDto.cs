/*
 * Lists the access widths an address can take; each is serialized under a string equal to its
 * member name through nameof, so renaming a member also changes its stored text.
 */
using System.Runtime.Serialization;

namespace FenviDor.Hmi.Address
{
    [DataContract(Name = "AddressWidthType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum AddressWidthTypeDto
    {
        [EnumMember(Value = nameof(Bit))]
        Bit,

        [EnumMember(Value = nameof(Word))]
        Word,

        [EnumMember(Value = nameof(DWord))]
        DWord,

        [EnumMember(Value = nameof(QWord))]
        QWord,

        [EnumMember(Value = nameof(Custom))]
        Custom,

        /// <summary>
        /// None is 5, not 0, so a field that is never assigned holds Bit.
        /// </summary>
        [EnumMember(Value = nameof(None))]
        None,

        [EnumMember(Value = nameof(Byte))]
        Byte,

        [EnumMember(Value = nameof(Auto))]
        Auto,

        [EnumMember(Value = nameof(Float))]
        Float,

        [EnumMember(Value = nameof(Address32rev))]
        Address32rev,
    }
}
