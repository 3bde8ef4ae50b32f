/*
 * Describes a run of words read as a string: its starting address, whether the text is Unicode,
 * two high/low swap flags and the number of words it spans. Default supplies the starting value
 * for new instances.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 连续地址
    /// </summary>
    [DataContract(Name = "CharAddressInfoDto", Namespace = DataContractConstants.Namespace)]
    public class CharAddressInfoDto
    {
        /// <summary>
        /// 位/字类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AddressInfo")]
        public AddressInfoDto AddressInfo { get; set; }

        /// <summary>
        /// unicode编码
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsUnicode")]
        public bool IsUnicode { get; set; }

        /// <summary>
        /// GB高低位交换
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsGbHighLowExchange")]
        public bool IsGbHighLowExchange { get; set; }

        /// <summary>
        /// Unicode高低位交换
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsHighLowExchange")]
        public bool IsHighLowExchange { get; set; }

        /// <summary>
        /// 字数量
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "WordCount")]
        public int WordCount { get; set; }

        /// <summary>
        ///     默认配置
        /// </summary>
        /// <returns></returns>
        public static CharAddressInfoDto Default()
        {
            // Starts from a word address with every flag off and a count of one word. Because the
            // members use EmitDefaultValue = false, the false flags are left out when serialized,
            // while WordCount 1 is written.
            var dto = new CharAddressInfoDto
            {
                AddressInfo = AddressInfoDto.GetWordAddress(),
                IsUnicode = false,
                IsGbHighLowExchange = false,
                IsHighLowExchange = false,
                WordCount = 1
            };
            // Each call returns a new instance, so a caller may change it without affecting other
            // callers.
            return dto;
        }
    }
}
