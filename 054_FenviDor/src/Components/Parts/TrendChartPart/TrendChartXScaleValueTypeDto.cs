using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// The display type of graph's X-axis scale value.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TrendChartXScaleValueType")]
    public enum TrendChartXScaleValueTypeDto
    {
        /// <summary>
        /// Sequential number type.
        /// </summary>
        [EnumMember(Value = "UsePoint")]
        UsePoint = 0,
        /// <summary>
        /// Time type.
        /// </summary>
        [EnumMember(Value = "UseTime")]
        UseTime = 1,
    }
}
