namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// 状态类型
    /// </summary>
    public enum StatusType
    {
        /// <summary>
        /// ON has value 0 and OFF value 1.
        /// </summary>
        ON,
        OFF
    }
}
