/*
 * The two opposite pipe flow directions, serialized by their EnumMember names.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// TopLeftToLowerRight is 0, so an unset field reads as that direction; LowerRightToTopLeft is
    /// 1.
    /// </summary>
    [DataContract(Name = "PipeFlowDirectionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PipeFlowDirectionTypeDto
    {
        /// <summary>
        /// 左上到右下
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TopLeftToLowerRight")]
        TopLeftToLowerRight,
        /// <summary>
        /// 右下到左上
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "LowerRightToTopLeft")]
        LowerRightToTopLeft,
    }
}
