/*
 * Serializable settings for an automatic calculation: a nested manual-calculation configuration, a
 * flag for calculating right after the action, and two integer timings, with a factory for
 * starting values. Every member uses EmitDefaultValue = false, so false, 0 and null are left out
 * of the serialized form and read back as their type defaults.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "AutoCaculate", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 自动计算DTO
    /// </summary>
    public class AutoCaculateOperationDto
    {
        /// <summary>
        /// 手动计算配置
        /// </summary>
        [DataMember(Name = "ManualCaculate", EmitDefaultValue = false)]
        public ManualCaculateOperationDto ManualCaculate { get; set; }

        /// <summary>
        /// 执行动作后立刻计算
        /// </summary>
        [DataMember(Name = "ImmediatelyAfterAction", EmitDefaultValue = false)]
        public bool ImmediatelyAfterAction { get; set; }

        /// <summary>
        /// 延迟动作时间
        /// </summary>
        [DataMember(Name = "LagTime", EmitDefaultValue = false)]
        public int LagTime { get; set; }


        /// <summary>
        /// 执行时间
        /// </summary>
        [DataMember(Name = "ExecutionTime", EmitDefaultValue = false)]
        public int ExecutionTime { get; set; }
        /// <summary>
        /// Builds starting settings. The nested manual configuration comes from
        /// ManualCaculateOperationDto.Default with the same type, both timings start at 1, and the
        /// false flag is not written out when serialized.
        /// </summary>
        public static AutoCaculateOperationDto Default(SwitchWordFuncTypeDto type)
        {
            return new AutoCaculateOperationDto
            {
                ManualCaculate = ManualCaculateOperationDto.Default(type),
                LagTime = 1,
                ExecutionTime = 1,
                ImmediatelyAfterAction = false,
            };
        }
    }
}
