/*
 * Lists four bit actions on a register. On is zero, and the others follow as 1 to 3.
 */
namespace FenviDor.Hmi.Components.Parts
{
    /// <summary>
    ///     表示可对寄存器地址进行的操作，计划用在多个组件中。
    /// </summary>
    public enum BitNotifyActionType
    {
        On = 0,
        Off,
        OnPulse,
        OffPulse
    }
}
