namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 打印的页.
    /// </summary>
    public enum PrintPageType
    {
        /// <summary>
        /// 当前页.
        /// </summary>
        CurrentPage,
        /// <summary>
        /// Print a page other than the current one.
        /// </summary>
        ChangePage
    }
}
