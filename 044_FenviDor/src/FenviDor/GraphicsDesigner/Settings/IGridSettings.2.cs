using System.ComponentModel;

namespace FenviDor.GraphicsDesigner.Settings
{
	/// <summary>
	/// グリッド設定情報です。
	/// </summary>
	public interface IGridSettings : INotifyPropertyChanged
	{
		/// <summary>
		/// グリッドを表示するかどうか取得します。
		/// </summary>
		bool IsShow { get; }

		/// <summary>
		/// 自動整列するかどうか。
		/// </summary>
		bool AutoAlign { get; }

		/// <summary>
		/// グリッドの色を決めるタイプです。
		/// </summary>
		GridColorType GridColorType { get; }

		/// <summary>
		/// グリッドの色を取得します。
		/// </summary>
		string GridColor { get; }

		/// <summary>
		/// オフセットX座標を取得します。
		/// </summary>
		double HorizontalOffset { get; }

		/// <summary>
		/// オフセットY座標を取得します。
		/// </summary>
		double VerticalOffset { get; }
	}
}
