/*
 * Constant is 0 and so the default value; Variable is 1.
 */
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 重复次数类型
    /// </summary>
    public enum RepeatType
    {
        Constant,
        Variable,
    }
}
