using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// Drawing Mode of *Graph.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TrendChartDisplayType")]
    public enum TrendChartDisplayTypeDto
    {
        /// <summary>
        /// History Curve Drawing Mode.
        /// </summary>
        [EnumMember(Value = "History")]
        History = 0,
        /// <summary>
        /// Real-time Curve Display Mode.
        /// </summary>
        [EnumMember(Value = "Immediate")]
        Immediate = 1,
    }
}
