/*
 * Arrow style choices for pipe flow, serialized by their EnumMember names.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Arrow is the only member, at value 0, so an unset field reads as Arrow.
    /// </summary>
    [DataContract(Name = "PipeFlowArrowStyleType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PipeFlowArrowStyleTypeDto
    {
        /// <summary>
        /// 箭头
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Arrow")]
        Arrow,

    }
}
