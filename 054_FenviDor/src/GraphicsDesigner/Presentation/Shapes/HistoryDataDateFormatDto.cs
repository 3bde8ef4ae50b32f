/*
 * Date part order for history data, stored by string; the underscores in member names appear in
 * the serialized strings too, for example Date_Month_Year.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "HistoryDataDateFormat", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HistoryDataDateFormatDto
    {
        [EnumMember(Value = "Date_Month_Year")] Date_Month_Year,
        [EnumMember(Value = "Month_Date_Year")] Month_Date_Year,
        [EnumMember(Value = "Year_Month_Date")] Year_Month_Date
    }
}
