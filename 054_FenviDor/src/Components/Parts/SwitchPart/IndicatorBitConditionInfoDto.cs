/*
 * Data contract for one bit condition of a switch indicator: which bit to test, the state that bit
 * must have, a register offset and an address. It also converts itself into the indicator's own
 * bit condition type.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "IndicatorBitConditionInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class IndicatorBitConditionInfoDto
    {
        #region Properties

        /// <summary>
        /// 第几位（0~31）
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Bit { get; set; }

        /// <summary>
        /// 该位状态
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool BitState { get; set; }

        /// <summary>
        /// 寄存器地址偏移量
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int RegIndex { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto BitAddress { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        #endregion
        /// <summary>
        /// 转换成指示灯条件状态
        /// </summary>
        /// <returns></returns>
        public FenviDor.Components.Parts.Indicator.BitConditionDto ToBitConditionDto()
        {
            // Only Bit and BitState are carried over, and BitState true maps to positive logic.
            // For example, Bit 3 with BitState true gives BitOffset 3 and IsNegativeLogic false.
            var newDto = new Indicator.BitConditionDto();
            newDto.BitOffset = Bit;
            newDto.IsNegativeLogic = !BitState;
            return newDto;
        }
    }
}
