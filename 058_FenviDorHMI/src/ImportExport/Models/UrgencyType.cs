namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// 报警紧急程度
    /// </summary>
    public enum UrgencyType
    {
        /// <summary>
        /// 高
        /// </summary>
        High = 1,

        /// <summary>
        /// 中
        /// </summary>
        Middle,

        /// <summary>
        /// 低
        /// </summary>
        Low
    }
}
