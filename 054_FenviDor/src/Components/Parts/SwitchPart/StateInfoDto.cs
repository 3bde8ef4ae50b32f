/*
 * Holds one indicator state read from DataContract data and converts it to the bit, word or
 * combined status objects that IndicatorPropertyInfoDto places into its register branches. Each
 * converter copies the blink settings but reads a different condition info.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Declares a contract with no data members, so it serializes as an element with no content.
    /// </summary>
    [DataContract(Name = "StateInfoCollection",
                        Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class StateInfoCollectionDto
    {
    }

    [DataContract(Name = "StateInfo",
                        Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class StateInfoDto
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int Id { get; set; }

        [DataMember(Name = "ConditionType", EmitDefaultValue = false)]
        public StateConditionTypeDto ConditionType { get; set; }

        [DataMember(Name = "BitConditionInfo", EmitDefaultValue = false)]
        public IndicatorBitConditionInfoDto BitConditionInfo { get; set; }

        [DataMember(Name = "RangeConditionInfo", EmitDefaultValue = false)]
        public WordConditionInfoDto RangeConditionInfo { get; set; }

        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        [DataMember(Name = "BlinkType", EmitDefaultValue = false)]
        public BlinkTypeDto BlinkType { get; set; }

        [DataMember(Name = "BlinkRate", EmitDefaultValue = false)]
        public int BlinkRate { get; set; }

        [DataMember(Name = "ConditionStr", EmitDefaultValue = false)]
        public string ConditionStr { get; set; }

        [DataMember(Name = "IsErrorState", EmitDefaultValue = false)]
        public bool IsErrorState { get; set; }

        [DataMember(Name = "RegisterType", EmitDefaultValue = false)]
        public RegisterControlTypeDto RegisterType { get; set; }

        /// <summary>
        /// Carries over only BitConditionInfo.BitState and the blink settings; Id, Content and the
        /// range condition are dropped. BitConditionInfo must be set or the call throws.
        /// </summary>
        public BitStatusDto ToBitStatusDto()
        {
            return new BitStatusDto
            {
                IsNegativeLogic = BitConditionInfo.BitState,
                BlinkRate = BlinkRate,
                BlinkType = BlinkType,
            };
        }

        public WordStatusDto ToWordStatusDto()
        {
            var wordStatusDto = new WordStatusDto
            {
                ConditionType = ConditionType,
                BlinkType = BlinkType,
                BlinkRate = BlinkRate
            };
            // Bit conditions take BitConditionInfo and Range conditions take RangeConditionInfo,
            // nulling the other. Any other ConditionType leaves both condition properties
            // unassigned.
            switch (ConditionType)
            {
                case StateConditionTypeDto.Bit:
                    wordStatusDto.BitCondition = BitConditionInfo.ToBitConditionDto();
                    wordStatusDto.WordCondition = null;
                    break;
                case StateConditionTypeDto.Range:
                    wordStatusDto.BitCondition = null;
                    wordStatusDto.WordCondition = RangeConditionInfo.ToWordConditionDto();
                    break;
            }
            return wordStatusDto;
        }

        /// <summary>
        /// Always reads RangeConditionInfo whatever ConditionType says, so a state used for a
        /// combined register needs a range condition.
        /// </summary>
        public CombinedStatusDto ToCombinedStatusDto()
        {
            return new CombinedStatusDto
            {
                BlinkType = BlinkType,
                BlinkRate = BlinkRate,
                Condition = RangeConditionInfo.ToWordConditionDto()
            };
        }
    }
}
