namespace FenviDor.Components.Text
{
    /// <summary>
    /// 类型是否可刷新Text变化
    /// </summary>
    public interface ITextRefreshable
    {
        /// <summary>
        /// 刷新Text变化
        /// </summary>
        void RefreshText();

        /// <summary>
        /// 刷新大小
        /// </summary>
        void RefreshSize();
    }
}
