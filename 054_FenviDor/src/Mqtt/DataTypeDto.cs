/*
 * Value data types as a data contract enum with explicit numeric codes; serialization writes the
 * EnumMember string, while an integer cast uses these codes, so the two forms are not
 * interchangeable.
 */
using System.Runtime.Serialization;

namespace FenviDor.Mqtt {

    [DataContract(Name = "DataType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataTypeDto {

        /// <summary>
        /// Because every code is explicit, reordering members leaves their values unchanged.
        /// </summary>
        [EnumMember(Value = "Bit")]
        Bit = 0x00,

        [EnumMember(Value = "UInt16")]
        UInt16 = 0x01,

        [EnumMember(Value = "Int16")]
        Int16 = 0x02,

        [EnumMember(Value = "Bcd16")]
        Bcd16 = 0x03,

        [EnumMember(Value = "Hex16")]
        Hex16 = 0x04,

        [EnumMember(Value = "Bin16")]
        Bin16 = 0x05,

        /// <summary>
        /// The codes skip ranges, for example 0x06 to 0x0A, so casting an integer that falls in a
        /// gap yields a value that no member names.
        /// </summary>
        [EnumMember(Value = "UInt32")]
        UInt32 = 0x0B,

        [EnumMember(Value = "Int32")]
        Int32 = 0x0C,

        [EnumMember(Value = "Bcd32")]
        Bcd32 = 0x0D,

        [EnumMember(Value = "Hex32")]
        Hex32 = 0x0E,

        [EnumMember(Value = "Bin32")]
        Bin32 = 0x0F,

        [EnumMember(Value = "Float")]
        Float = 0x10,

        [EnumMember(Value = "UInt64")]
        UInt64 = 0x15,

        [EnumMember(Value = "Int64")]
        Int64 = 0x16,

        [EnumMember(Value = "Bcd64")]
        Bcd64 = 0x17,

        [EnumMember(Value = "Hex64")]
        Hex64 = 0x18,

        [EnumMember(Value = "Bin64")]
        Bin64 = 0x19,

        [EnumMember(Value = "Double")]
        Double = 0x1A,

        /// <summary>
        /// String is 0x1E, which leaves 0x1B to 0x1D unnamed, and the last three members follow at
        /// 0x1F to 0x21.
        /// </summary>
        [EnumMember(Value = "String")]
        String = 0x1E,

        [EnumMember(Value = "BYTE")]
        BYTE = 0x1F,

        [EnumMember(Value = "UINT8")]
        UINT8 = 0x20,

        [EnumMember(Value = "INT8")]
        INT8 = 0x21

    }
}
