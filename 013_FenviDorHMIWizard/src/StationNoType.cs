using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.HMIWizard
{
	/// <summary>
	/// 站号类型
	/// </summary>
	public enum StationNoType
    {
        /// <summary>
        /// 设置固定值
        /// </summary>
        [ResourceKey("FenviDor.HMIWizard.StationNoType.Constant")] Constant,

        /// <summary>
        /// 设置变量
        /// </summary>
        [ResourceKey("FenviDor.HMIWizard.StationNoType.Variable")]
        Variable
    }
}
