/*
 * Y-axis scale settings for a trend chart: enable flag, value source kind, minimum and maximum
 * numbers, and a channel number.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Number;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartScale {
	public interface ITrendChartScaleModel {
		// 目盛を使用する
		bool IsScaleY { get; }

		// 目量設定
		TrendChartYScaleValueType YScaleValueType { get; }

		// 目盛最小値
		INumberModel Minimum { get; }

		// 目盛最大値
		INumberModel Maximum { get; }

		// チャンネル番号
		int ChannelValue { get; }
	}
}
