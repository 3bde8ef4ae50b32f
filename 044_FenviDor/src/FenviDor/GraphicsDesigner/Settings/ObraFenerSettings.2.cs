using System.ComponentModel;

namespace FenviDor.GraphicsDesigner.Settings
{
	/// <summary>
	/// デザイナー設定サービスです。
	/// </summary>
	public interface ObraFenerSettings : INotifyPropertyChanged
	{
		/// <summary>
		/// スナップラインで吸着するかどうか。
		/// </summary>
		bool SnapToSnapline { get; }
	}
}
