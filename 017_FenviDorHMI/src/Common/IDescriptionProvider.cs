/*
 * Exposes a read-only description whose changes can be raised through INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace FenviDor.Hmi.Common
{
	/// <summary>
	/// 支持描述提供器
	/// </summary>
	public interface IDescriptionProvider : INotifyPropertyChanged
	{
		string Description { get; }
	}
}
