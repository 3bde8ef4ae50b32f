/*
 * Watch address data types as a data contract enum, numbered 0 to 12 in declared order.
 */
using System.Runtime.Serialization;

namespace FenviDor.WatchAddress {
    [DataContract(Name = "WatchAddressDataType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum WatchAddressDataTypeDto {

        [EnumMember(Value = "BCD16")]
        BCD16,

        [EnumMember(Value = "BCD32")]
        BCD32,

        [EnumMember(Value = "Int16")]
        Int16,

        /// <summary>
        /// The serialized strings Uint16 and Uint32 differ in case from UInt16 and UInt32 in
        /// DataTypeDto.
        /// </summary>
        [EnumMember(Value = "Uint16")]
        Uint16,

        [EnumMember(Value = "Int32")]
        Int32,

        [EnumMember(Value = "Uint32")]
        Uint32,

        [EnumMember(Value = "Hex16")]
        Hex16,

        [EnumMember(Value = "Hex32")]
        Hex32,

        [EnumMember(Value = "Binary16")]
        Binary16,

        [EnumMember(Value = "Binary32")]
        Binary32,

        /// <summary>
        /// Float is 10 here but 0x10 in DataTypeDto, so an integer cast between the two does not
        /// keep the member.
        /// </summary>
        [EnumMember(Value = "Float")]
        Float,

        [EnumMember(Value = "Double")]
        Double,

        [EnumMember(Value = "String")]
        String

    }
}
