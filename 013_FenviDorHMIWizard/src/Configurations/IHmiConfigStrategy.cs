using System.Collections.Generic;

namespace FenviDor.HMIWizard.Configurations
{
	/// <summary>
	/// 人机配置策略
	/// </summary>
	public interface IHmiConfigStrategy
	{
		/// <summary>
		/// 是否可显示
		/// </summary>
		bool CanPresent(int id);
		/// <summary>
		/// 是否需要映射名称
		/// </summary>
		bool IsNeedsMapName(int id);
		/// <summary>
		/// 映射名称
		/// </summary>
		string MapName(int id);
		/// <summary>
		/// 是否需要映射描述
		/// </summary>
		bool IsNeedsMapDescription(int id);
		/// <summary>
		/// 映射描述
		/// </summary>
		string MapDescription(int id);
		/// <summary>
		/// 映射F-LINK
		/// </summary>
		Dictionary<int, string> MapFLink { get; }
		/// <summary>
		/// 白名单
		/// </summary>
		HashSet<int> WhiteIds { get; }
		/// <summary>
		/// Hmi设备过滤策略
		/// </summary>
		HmiDeviceFilterStrategy HmiDeviceFilterStrategy { get; }
	}
}
