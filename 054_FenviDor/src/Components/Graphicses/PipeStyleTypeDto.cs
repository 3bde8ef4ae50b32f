using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 管道样式
    /// </summary>
    [DataContract(Name = "PipeStyleType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PipeStyleTypeDto
    {
        /// <summary>
        /// 二维
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TwoDimension")]
        TwoDimension,
        /// <summary>
        /// 三维
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "ThreeDimension")]
        ThreeDimension,
    }
}
