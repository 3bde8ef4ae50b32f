/*
 * Holds the operation of a word switch: a word function type plus one slot for each operation
 * kind, namely manual, automatic, constant, bit and logic. The function type also feeds the
 * Default builders of ConstSetOperationDto and ManualCaculateOperationDto, which pick their branch
 * from it and throw on types they do not handle.
 */
using System.Runtime.Serialization;

using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Common;
using FenviDor.Hmi.Address;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "WordSwitchActionUsage", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class WordSwitchActionUsageDto
    {
        [DataMember(Name = "FuncType", EmitDefaultValue = false)]
        public SwitchWordFuncTypeDto FuncType { get; set; }

        [DataMember(Name = "ManualCaculate", EmitDefaultValue = false)]
        public ManualCaculateOperationDto ManualCaculate { get; set; }

        [DataMember(Name = "AutoCaculate", EmitDefaultValue = false)]
        public AutoCaculateOperationDto AutoCaculate { get; set; }

        [DataMember(Name = "ConstSet", EmitDefaultValue = false)]
        public ConstSetOperationDto ConstSet { get; set; }

        [DataMember(Name = "BitCaculate", EmitDefaultValue = false)]
        public BitCaculateOperationDto BitCaculate { get; set; }

        [DataMember(Name = "LogicCaculate", EmitDefaultValue = false)]
        public LogicCaculateOperationDto LogicCaculate { get; set; }

        /// <summary>
        /// A new word switch starts as Add, which the usage data loads as a timed (auto) step; its
        /// steps come from the Add branch of the manual-calculate default.
        /// </summary>
        public static WordSwitchActionUsageDto Default()
        {
            // Only AutoCaculate is filled, from AutoCaculateOperationDto.Default with Add;
            // ManualCaculate, ConstSet, BitCaculate and LogicCaculate stay null and are not
            // serialized.
            return new WordSwitchActionUsageDto
            {
                FuncType = SwitchWordFuncTypeDto.Add,
                AutoCaculate = AutoCaculateOperationDto.Default(SwitchWordFuncTypeDto.Add)
            };
        }
    }
}
