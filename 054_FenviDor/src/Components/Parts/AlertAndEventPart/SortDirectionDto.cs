using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 排序方向
    /// </summary>
    [DataContract(Name = "SortDirection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SortDirectionDto
    {
        /// <summary>
        /// 升序
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Ascending")]
        Ascending,
        /// <summary>
        /// 降序
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Descending")]
        Descending
    }
}
