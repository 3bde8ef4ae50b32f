/*
 * Describes a word-switch logic operation as a mode and an operand value, with a neutral default.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "LogicCaculate", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class LogicCaculateOperationDto
    {
        [DataMember(Name = "LogicMode", EmitDefaultValue = false)]
        public SwitchLogicModeDto LogicMode { get; set; }

        [DataMember(Name = "LogicData", EmitDefaultValue = false)]
        public FenviDor.Components.Common.VariableDto LogicData { get; set; }

        /// <summary>
        /// For a 16-bit word w, w AND 0xFFFF equals w, for example 0x12AB &amp; 0xFFFF = 0x12AB;
        /// only bits above the low 16 would be cleared.
        /// </summary>
        public static LogicCaculateOperationDto Default()
        {
            // 默认按位与，默认值为65535，即数值所有位不处理
            return new LogicCaculateOperationDto
            {
                LogicMode = SwitchLogicModeDto.AND,
                LogicData = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 0xFFFF }
            };
        }
    }
}
