/*
 * Sets ascending or descending order for history data. An unset field means Ascending, the zero
 * member.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    [DataContract(Name = "HistoryDataSortOrder",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum HistoryDataSortOrderDto
    {
        [EnumMember(Value = "Ascending")]
        Ascending,
        [EnumMember(Value = "Descending")]
        Descending,
    }
}
