namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 触发条件类别
    /// </summary>
    public enum PLCTriggerConditionType
    {
        /// <summary>
        /// 位状态
        /// </summary>
        BitStatus,
        /// <summary>
        /// 字数值
        /// </summary>
        WordValue,
        /// <summary>
        /// 条件表达式
        /// </summary>
        Condition,
        // The default of a new trigger condition in 004's PLCTriggerConditionInfo.
        Indifferent
    }
}
