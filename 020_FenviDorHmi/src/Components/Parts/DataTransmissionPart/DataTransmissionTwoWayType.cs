/*
 * Conflict decision is 0 and so is the default; direction control is 1.
 */
namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    ///     表示传送方向为双向传送时的方式的类型的枚举。
    /// </summary>
    public enum DataTransmissionTwoWayType
    {
        DataConflictDecisionWay = 0,
        DataTransmissionDirectionControl = 1
    }
}
