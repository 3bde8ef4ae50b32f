/*
 * Interpretations of combined bits as a data contract enum, serialized under EnumMember strings
 * equal to each name.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "MultiBitCombineDataType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum MultiBitCombineDataTypeDto {

        [EnumMember(Value = "UnsignedNum")]
        UnsignedNum,

        [EnumMember(Value = "SignedNum")]
        SignedNum,
        /// <summary>
        /// Binary, Bcd and BitCombine take the values 2, 3 and 4 even though each is written on a
        /// single line.
        /// </summary>
        [EnumMember(Value = "Binary")] Binary,
        [EnumMember(Value = "Bcd")] Bcd,
        [EnumMember(Value = "BitCombine")] BitCombine

    }
}
