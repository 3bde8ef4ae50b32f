/*
 * XY chart component: adds display-condition, normal, channel and scale models to the shared
 * component, graphic and comment contracts.
 */
using FenviDor.Hmi.Data;
using FenviDor.Hmi.ModeBox;

namespace FenviDor.Hmi.Components.Parts.XYChartPart {
	using Parts.DisplaySettingsWithCondition;

	public interface IXYChartModel : IComponentModel, IGraphicModel, IHasComment {
		//表示切替条件設定
		IDisplaySettingsWithConditionModel DisplaySettings { get; }

		//通常
		IXYChartNormalModel NormalInfo { get; }

		//チャンネル
		IXYChartChannelModel ChannelInfo { get; }

		//目盛
		IXYChartScaleModel ScaleInfo { get; }
	}
}
