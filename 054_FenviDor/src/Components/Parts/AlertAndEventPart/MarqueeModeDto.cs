using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.AlertAndEventPart
{

    /// <summary>
    /// 跑马灯滚动方式
    /// </summary>
    [DataContract(Name = "MarqueeMode", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum MarqueeModeDto
    {
        /// <summary>
        /// 左->右
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "LeftToRight")]
        LeftToRight,
        /// <summary>
        /// 右->左
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "RightToLeft")]
        RightToLeft,
        /// <summary>
        /// 上->下
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Downward")]
        Downward,
        /// <summary>
        /// 下->上
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Upward")]
        Upward,
    }
}
