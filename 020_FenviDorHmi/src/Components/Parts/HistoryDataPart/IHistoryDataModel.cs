/*
 * History data part model: joins the component, graphic and comment contracts with normal
 * settings, the query and export model, conditional display, table drawing and channel display
 * members.
 */
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;

namespace FenviDor.Hmi.Components.Parts.HistoryDataPart {
    public interface IHistoryDataModel : IComponentModel, IGraphicModel, IHasComment {
        IHistoryDataNormalModel NormalModel { get; }
        IHistoryDataQueryModel DataQueryModel { get; }
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        ITableDrawingModel TableDrawingInfo { get; }
        IHistoryDataChannelDisplayModel HistoryDataChannelDisplayInfo { get; }
    }
}
