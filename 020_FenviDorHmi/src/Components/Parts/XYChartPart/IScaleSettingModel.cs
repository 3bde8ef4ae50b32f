/*
 * Settings for one axis scale: a ValueSettingMode plus the current minimum and maximum numbers.
 */
using FenviDor.Hmi.Number;

namespace FenviDor.Hmi.Components.Parts.XYChartPart {
	public interface IScaleSettingModel {

		// 目盛
		ValueSettingMode ValueSettingMode { get; }

		// 表示目盛最小値
		INumberModel CurrentMinimum { get; }

		// 表示目盛最大値
		INumberModel CurrentMaximum { get; }
	}
}
