using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// Graph's Curve Direction Type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TrendChartDirectionType")]
    public enum TrendChartDirectionTypeDto
    {
        /// <summary>
        /// Query from left to right.
        /// </summary>
        [EnumMember(Value = "LeftToRight")]
        LeftToRight = 0,
        /// <summary>
        /// Query from right to left.
        /// </summary>
        [EnumMember(Value = "RightToLeft")]
        RightToLeft = 1,
        /// <summary>
        /// Query from top to bottom.
        /// </summary>
        [EnumMember(Value = "UpToDown")]
        UpToDown = 2,
        /// <summary>
        /// Query from bottom to top.
        /// </summary>
        [EnumMember(Value = "DownToUp")]
        DownToUp = 3,
        [EnumMember(Value = "Horizontal")]
        Horizontal = 4,
        [EnumMember(Value = "Vertical")]
        Vertical = 5,
        [EnumMember(Value = "Up")]
        Up = 6,
        [EnumMember(Value = "Down")]
        Down = 7,
        [EnumMember(Value = "Left")]
        Left = 8,
        [EnumMember(Value = "Right")]
        Right = 9,
    }
}
