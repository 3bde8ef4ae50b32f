/*
 * Left is value 0, so it is the default alignment.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    /// <summary>
    /// 数值+字符，水平对齐类型
    /// </summary>
    public enum NumericCharHorizontalAlignmentType {
        Left,
        Center,
        Right
    }
}
