namespace FenviDor.Hmi.ConditionControl
{
    /// <summary>
    /// 位上下限状态类型
    /// </summary>
    public enum BitStatusType
    {
        /// <summary>
        /// 1
        /// </summary>
        On,

        /// <summary>
        /// 0
        /// </summary>
        Off
    }
}
