namespace FenviDor.Hmi.ConditionControl
{
    /// <summary>
    /// 逻辑条件类型
    /// </summary>
    public enum LogicConditionType
    {
        /// <summary>
        /// 位状态
        /// </summary>
        Bit,

        /// <summary>
        /// 字状态
        /// </summary>
        Word
    }
}
