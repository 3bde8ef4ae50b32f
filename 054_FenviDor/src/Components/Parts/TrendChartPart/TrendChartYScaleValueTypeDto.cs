using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// The display type of the graph y-axis scale value.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TrendChartYScaleValueType")]
    public enum TrendChartYScaleValueTypeDto
    {
        /// <summary>
        /// It is shown in channels.
        /// </summary>
        [EnumMember(Value = "Channel")]
        Channel = 0,
        /// <summary>
        /// Customize the y-axis scale value.
        /// </summary>
        [EnumMember(Value = "Custom")]
        Custom = 1,
    }
}
