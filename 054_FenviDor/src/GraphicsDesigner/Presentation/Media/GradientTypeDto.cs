/*
 * Gradient kinds for a fill in the data contract; every member serializes as its EnumMember
 * string, which matches its name, so renaming a member keeps stored data readable only if its
 * Value stays.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    [DataContract(Name = "GradientType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum GradientTypeDto
    {
        /// <summary>
        /// The first four strings name background and foreground; BackgroundToForeground, value 0,
        /// is the default.
        /// </summary>
        [EnumMember(Value = "BackgroundToForeground")] BackgroundToForeground,
        [EnumMember(Value = "ForegroundToBackground")] ForegroundToBackground,
        [EnumMember(Value = "BackgroundEnds")] BackgroundEnds,
        [EnumMember(Value = "ForegroundEnds")] ForegroundEnds,
        [EnumMember(Value = "CornerTopLeft")] CornerTopLeft,
        [EnumMember(Value = "CornerTopRight")] CornerTopRight,
        [EnumMember(Value = "CornerBottomRight")] CornerBottomRight,
        [EnumMember(Value = "CornerBottomLeft")] CornerBottomLeft,
        /// <summary>
        /// Members from AxialGradient on take values 8 onward; for example RadialGradient is 11 and
        /// AxialDiamondGradient is 15.
        /// </summary>
        [EnumMember(Value = "AxialGradient")] AxialGradient,
        [EnumMember(Value = "LinearGradient")] LinearGradient,
        [EnumMember(Value = "OctagonGradient")] OctagonGradient,
        [EnumMember(Value = "RadialGradient")] RadialGradient,
        [EnumMember(Value = "LongDiamondGradient")] LongDiamondGradient,
        [EnumMember(Value = "FlexDiamondGradient")] FlexDiamondGradient,
        [EnumMember(Value = "DiamondGradient")] DiamondGradient,
        [EnumMember(Value = "AxialDiamondGradient")] AxialDiamondGradient,
        [EnumMember(Value = "JinHouYuan")] JinHouYuan,
        [EnumMember(Value = "AllGradual")] AllGradual,
        /// <summary>
        /// Solid is 18 and SharpFourRoundCorners, the last, is 19; a member added at the end would
        /// take 20 without shifting these.
        /// </summary>
        [EnumMember(Value = "Solid")] Solid,
        [EnumMember(Value = "SharpFourRoundCorners")] SharpFourRoundCorners
    }
}
