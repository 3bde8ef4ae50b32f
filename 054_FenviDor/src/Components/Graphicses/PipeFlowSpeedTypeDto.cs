/*
 * Pipe flow speed as a data-contract enum with two named values.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Slow is 0 and Fast is 1, so an unset field reads as Slow.
    /// </summary>
    [DataContract(Name = "PipeFlowSpeedType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PipeFlowSpeedTypeDto
    {
        /// <summary>
        /// 慢速
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Slow")]
        Slow,
        /// <summary>
        /// 快速
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Fast")]
        Fast,
    }
}
