/*
 * Sets Ascending or Descending log order. This is a separate contract type from
 * HistoryDataSortOrder, though both store the same words.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.OperateLogPart
{
    [DataContract(Name = "SortOrder",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SortOrderDto
    {
        [EnumMember(Value = "Ascending")]
        Ascending,
        [EnumMember(Value = "Descending")]
        Descending,
    }
}
