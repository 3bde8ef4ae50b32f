namespace FenviDor.HMI
{
    /// <summary>
    /// 计划任务设定值设定的方式
    /// </summary>
    public enum PlanTaskSettingValueType
    {
        /// <summary>
        /// 常数
        /// </summary>
        Constant,
        /// <summary>
        /// 地址
        /// </summary>
        Address
    }
}
