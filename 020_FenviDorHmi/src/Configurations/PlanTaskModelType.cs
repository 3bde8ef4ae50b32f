namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 任务计划模式枚举
    /// </summary>
    public enum PlanTaskModelType
    {
        /// <summary>
        /// 指定日期显示
        /// </summary>
        SelectedDays,

        /// <summary>
        /// 间隔星期几
        /// </summary>
        AlternateDay,

        /// <summary>
        /// 地址表达式
        /// </summary>
        Address
    }
}
