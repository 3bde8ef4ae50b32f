namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 开关类型
    /// </summary>
    public enum SwitchType
    {
        /// <summary>
        /// 开
        /// </summary>
        ON,
        /// <summary>
        /// 关
        /// </summary>
        OFF
    }
}
