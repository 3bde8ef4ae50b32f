using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 内容溢出时的处理方式
    /// </summary>
    [DataContract(Name = "ContentOverflowActions", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ContentOverflowActionsDto
    {
        /// <summary>
        /// 切头
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Cutoff")]
        Cutoff, 
        /// <summary>
        /// 滚动
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Scroll")]
        Scroll
    }
}
