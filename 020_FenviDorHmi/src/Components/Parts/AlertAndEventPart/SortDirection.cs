namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     播放方向（排序方向）
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// 从上往下或者从左往右
        /// </summary>
        Ascending,

        /// <summary>
        /// 从下往上或者从右往左
        /// </summary>
        Descending,
    }
}
