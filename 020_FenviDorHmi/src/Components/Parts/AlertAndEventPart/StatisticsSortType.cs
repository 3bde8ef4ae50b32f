/*
 * Statistics sort choices: TriggerTimes is set to 0, and the rest follow as 1, 2 and 3.
 */
namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     统计排序方式。
    /// </summary>
    public enum StatisticsSortType
    {
        TriggerTimes = 0,
        ContinuedTime,
        SerialNo,
        RegisterControl
    }
}
