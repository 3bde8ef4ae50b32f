using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 行确认方式
    /// </summary>
    [DataContract(Name = "ConfirmMethods", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ConfirmMethodsDto
    {
        /// <summary>
        /// 单击
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SingleClick")]
        SingleClick,
        /// <summary>
        /// 双击
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "DoubleClick")]
        DoubleClick,
        /// <summary>
        /// 长按
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "PressAndHold")]
        PressAndHold
    }
}
