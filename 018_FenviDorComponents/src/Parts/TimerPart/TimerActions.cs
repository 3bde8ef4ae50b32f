/*
 * Lists the timer actions; RunMacro is 0 and so the default, and Constant is 6.
 */
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 定时器动作
    /// </summary>
    public enum TimerActions
    {
        RunMacro,
        SetOn,
        SetOff,
        CycleSwitch,
        Add,
        Subtract,
        Constant,
    }
}
