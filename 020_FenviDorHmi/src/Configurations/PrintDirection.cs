namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// Page orientation used when printing.
    /// </summary>
    public enum PrintDirection
    {
        /// <summary>
        /// 横向打印
        /// </summary>
        Horizontal,
        /// <summary>
        /// 纵向打印
        /// </summary>
        Vertical,
    }
}
