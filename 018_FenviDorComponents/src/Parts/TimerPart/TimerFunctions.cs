/*
 * Names the kinds of timer function: RunMacro is 0, SetBit 1 and SetWord 2.
 */
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 定时器动作功能类型
    /// </summary>
    public enum TimerFunctions
    {
        RunMacro,
        SetBit,
        SetWord,
    }
}
