namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// 支持类型
    /// </summary>
    public enum SupportType
    {
        /// <summary>
        /// HMI
        /// </summary>
        HMI,
        /// <summary>
        /// PLC
        /// </summary>
        PLC
    }
}
