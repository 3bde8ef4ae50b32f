namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 順序の種類を表す
    /// </summary>
    public enum OrderType
    {
        /// <summary>
        /// 正順序
        /// </summary>
        Asc = 0,

        /// <summary>
        /// 逆順
        /// </summary>
        Desc = 1,
    }
}
