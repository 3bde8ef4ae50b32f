/*
 * Describes a manual increment or decrement of a word: a loop direction, a step size, and an upper
 * or lower limit, with a builder that picks its defaults by word function type.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "ManualCaculate", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class ManualCaculateOperationDto
    {
        [DataMember(Name = "LoopDirection", EmitDefaultValue = false)]
        public LoopDirectionTypeDto LoopDirection { get; set; }

        [DataMember(Name = "PluseWith", EmitDefaultValue = false)]
        public VariableDto PluseWith { get; set; }

        [DataMember(Name = "UpperLimit", EmitDefaultValue = false)]
        public VariableDto UpperLimit { get; set; }

        [DataMember(Name = "LowerLimit", EmitDefaultValue = false)]
        public VariableDto LowerLimit { get; set; }


        /// <summary>
        /// Add and Increase share one branch, and Subtract and Decrease another, through case
        /// fall-through. Both branches start with step 1 and loop direction None; the adding side
        /// gets only an upper limit of 100 and the subtracting side only a lower limit of 0, so the
        /// other limit stays null and is not serialized. Any other function type, such as Constant,
        /// throws InvalidEnumArgumentException.
        /// </summary>
        public static ManualCaculateOperationDto Default(SwitchWordFuncTypeDto type)
        {
            switch (type)
            {
                case SwitchWordFuncTypeDto.Add:
                case SwitchWordFuncTypeDto.Increase:
                    return new ManualCaculateOperationDto
                    {
                        LoopDirection = LoopDirectionTypeDto.None,
                        PluseWith = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 1 },
                        UpperLimit = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 100 }
                    };
                case SwitchWordFuncTypeDto.Subtract:
                case SwitchWordFuncTypeDto.Decrease:
                    return new ManualCaculateOperationDto
                    {
                        LoopDirection = LoopDirectionTypeDto.None,
                        PluseWith = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 1 },
                        LowerLimit = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 0 }
                    };
                default:
                    throw new InvalidEnumArgumentException("Unsupport function type:" + type.ToString());
            }
        }

    }
}
