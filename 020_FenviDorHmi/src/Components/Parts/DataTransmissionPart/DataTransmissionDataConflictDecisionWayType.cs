namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    ///     表示数据传送组件的双向传输模式为同时传送时，冲突优先的类型的枚举。
    /// </summary>
    public enum DataTransmissionDataConflictDecisionWayType
    {
        /// <summary>
        /// Decides which side wins when both sides change during a two-way transfer.
        /// </summary>
        SourceAddress = 0,
        TargetAddress = 1,
        // The default of a new two-way transfer (018's DataTransmissionSetInfo).
        WriteWhenReQuireToWait = 2
    }
}
