namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// 显示方式的枚举
    /// </summary>
    public enum AddressShowType
    {
        /// <summary>
        /// 站场图显示状态
        /// </summary>
        ShowOccupy,
        /// <summary>
        /// 显示标识符
        /// </summary>
        ShowLabel
    }
}
