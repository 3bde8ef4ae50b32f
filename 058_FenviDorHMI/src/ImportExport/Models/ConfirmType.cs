namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// 是否需要确认
    /// </summary>
    public enum ConfirmType
    {
        /// <summary>
        /// Yes has value 0 and No value 1, so any int conversion must use these values.
        /// </summary>
        Yes,
        No
    }
}
