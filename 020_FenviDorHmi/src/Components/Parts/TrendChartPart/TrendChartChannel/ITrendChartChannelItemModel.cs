/*
 * Settings for one trend chart channel: use flag, minimum and maximum data models, data type
 * string, line display, dynamic line colour address, statistics minimum and maximum addresses, a
 * word count and an address string.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel {
	using GraphicsDesigner.Presentation.Media;

	// チャンネルから個別に設定する
	public interface ITrendChartChannelItemModel {
		// トレンドチャートChannel情報
		bool IsUse { get; }

		// 最小値
		IDataModel Minimun { get; }

		// 最大値
		IDataModel Maximun { get; }

		// "データ形式"
		string DataType { get; }

		// 折れ線グラフ表示
		bool IsLine { get; }

		// 動的ラインのチェックボックス
		bool UseDynamicLineColor { get; }

		// I/Fアドレス
		IWritableAddress DynamicLineColorAddress { get; }

		// トレンドチャートChannel情報
		// 統計を使用する
		bool UseStatistics { get; }

		// 最小値アドレス
		IWritableAddress MinValueAddress { get; }

		// 最大値アドレス
		IWritableAddress MaxValueAddress { get; }

		int WordCount { get; }
		string Address { get; }
	}
}
