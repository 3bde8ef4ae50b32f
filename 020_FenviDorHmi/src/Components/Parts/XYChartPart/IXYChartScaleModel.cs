/*
 * A use flag for each axis, each paired with an IScaleSettingModel for the horizontal or vertical
 * axis.
 */
namespace FenviDor.Hmi.Components.Parts.XYChartPart {
	public interface IXYChartScaleModel {
		// 目盛情報（横）
		// グラフの目盛（横軸）を使用
		bool UseXAxisScale { get; }

		// - 目盛（横軸）
		IScaleSettingModel XAxisSetting { get; }

		// 目盛情報（縦）
		bool UseYAxisScale { get; }

		// - 目盛（縦軸）
		IScaleSettingModel YAxisSetting { get; }
	}
}
