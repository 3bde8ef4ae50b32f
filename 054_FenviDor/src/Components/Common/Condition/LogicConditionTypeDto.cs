using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Condition
{
    /// <summary>
    /// 逻辑条件类型
    /// </summary>
    [DataContract(Name = "LogicConditionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum LogicConditionTypeDto
    {
        /// <summary>
        /// 位
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Bit")]
        Bit,
        /// <summary>
        /// 字
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Word")]
        Word
    }
}
