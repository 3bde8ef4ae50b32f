/*
 * Declares the mini trend chart model, which is a component, a graphic and a commented item at
 * once. It combines normal settings, trend chart channels, history data query settings,
 * conditional display settings and a sampling channel. None of them is marked NotNull.
 */
namespace FenviDor.Hmi.Components.Parts.DiskCurvePart
{
    using Components.Parts.DisplaySettingsWithCondition;
    using Components.Parts.HistoryDataPart.HistoryDataQuery;
    using Components.Parts.TrendChartPart.TrendChartChannel;

    /// <summary>
    ///     表示迷你趋势图组件的接口。
    /// </summary>
    public interface IDiskCurveModel : IComponentModel, IGraphicModel, IHasComment
    {
        IDiskCurveNormalModel NormalInfo
        {
            get;
        }

        ITrendChartChannelModel TrendChartChannelInfo
        {
            get;
        }

        IHistoryDataQueryModel HistoryDataQueryInfo
        {
            get;
        }

        IDisplaySettingsWithConditionModel DisplaySettings
        {
            get;
        }

        Components.Parts.SamplingChannel.ISamplingChannel SamplingChannel
        {
            get;
        }
    }
}
