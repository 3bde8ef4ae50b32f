/*
 * Serializable bitwise-calculation settings, a mode and a digit count, with a factory for starting
 * values.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "BitCaculate", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 位计算DTO
    /// </summary>
    public class BitCaculateOperationDto
    {
        /// <summary>
        /// 比较方式
        /// </summary>
        [DataMember(Name = "BitwiseMode", EmitDefaultValue = false)]
        public Parts.SwitchPart.SwitchBitwiseModeDto BitwiseMode { get; set; }

        /// <summary>
        /// 位数
        /// </summary>
        [DataMember(Name = "BitwiseDigit", EmitDefaultValue = false)]
        public uint BitwiseDigit { get; set; }

        /// <summary>
        /// Starting values are Add mode with BitwiseDigit 1. BitwiseDigit is a uint, so it cannot
        /// hold a negative count, and a value of 0 is not written when serialized.
        /// </summary>
        public static BitCaculateOperationDto Default()
        {
            return new BitCaculateOperationDto
            {
                BitwiseMode = Parts.SwitchPart.SwitchBitwiseModeDto.Add,
                BitwiseDigit = 1,
            };
        }
    }
}
