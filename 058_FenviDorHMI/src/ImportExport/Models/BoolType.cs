namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// 状态类型
    /// </summary>
    public enum BoolType
    {
        /// <summary>
        /// True has value 0 and False value 1, the reverse of a bool cast to int.
        /// </summary>
        True,
        False
    }
}
