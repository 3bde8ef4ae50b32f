using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// The compression rate of the recorded video.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "VideoCompressionRatioType")]
    public enum VideoCompressionRatioTypeDto
    {
        /// <summary>
        /// High compression ratio File quality low but the file is small, Size ：99 KB/Min
        /// </summary>
        [EnumMember(Value = "High")]
        High = 0,
        /// <summary>
        /// Low compression ratio, high file quality but large capacity, Size：163 KB/Min
        /// </summary>
        [EnumMember(Value = "Low")]
        Low = 1,
    }
}
