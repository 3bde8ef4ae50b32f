/*
 * Exceed is 0, so a break type left at its default means Exceed.
 */
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 定时器断开类型
    /// </summary>
    public enum BreakType
    {
        Exceed,
        Conditional,
    }
}
