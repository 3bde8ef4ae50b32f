namespace FenviDor.Hmi.ConditionControl
{
    /// <summary>
    /// 应用状态
    /// </summary>
    public enum EffectiveType
    {
        /// <summary>
        /// 常
        /// </summary>
        Always,

        /// <summary>
        /// 条件
        /// </summary>
        Condition
    }
}
