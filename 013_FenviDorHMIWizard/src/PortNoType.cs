namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 端口号参数类型
    /// </summary>
    public enum PortNoType
    {
        /// <summary>
        /// 设置固定值
        /// </summary>
        Fixed,

        /// <summary>
        /// 设置变量
        /// </summary>
        Variable
    }
}
