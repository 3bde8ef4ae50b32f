using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// Data query mode.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TrendChartQueryType")]
    public enum TrendChartQueryTypeDto
    {
        /// <summary>
        /// Time type input.
        /// </summary>
        [EnumMember(Value = "Time")]
        Time = 0,
        /// <summary>
        /// Serial number type input.
        /// </summary>
        [EnumMember(Value = "Order")]
        Order = 1,
        /// <summary>
        /// Register type input.
        /// </summary>
        [EnumMember(Value = "RegisterControl")]
        RegisterControl = 2,
    }
}
