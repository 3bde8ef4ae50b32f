namespace FenviDor.HMIWizard.Configurations
{
	/// <summary>
	/// HMI设备过滤策略
	/// </summary>
	public enum HmiDeviceFilterStrategy
	{
		/// <summary>
		/// 无过滤
		/// </summary>
		NoFilter,
		/// <summary>
		/// 白名单
		/// </summary>
		White
	}
}
