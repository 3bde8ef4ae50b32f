namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 联网模块（FlexLINK）的连接方式，存为 HMIProjectInfo.FLink 的整数值：0 为不使用，1 为串口，其余为各种移动网络。
    /// </summary>
    public enum FlexLINKType
    {
        NONE = 0,
        UART = 1,
        GPRS = 2,
        W_CDMA = 3,
        HSDPA = 4,
        TD_SCDMA = 5
    }
}
