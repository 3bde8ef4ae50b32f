/*
 * Top is value 0, so a zeroed setting reads as Top.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    /// <summary>
    /// 数值+字符，垂直对齐类型
    /// </summary>
    public enum NumericCharVerticalAlignmentType {
        Top,
        Center,
        Bottom
    }
}
