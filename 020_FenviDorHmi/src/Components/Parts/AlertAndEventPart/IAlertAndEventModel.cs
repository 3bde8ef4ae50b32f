/*
 * Declares the alarm component model, which is a component, a graphic and a commented item at
 * once. Its four sub-models are marked NotNull and hold the normal settings, the query settings,
 * the display settings with conditions, and the table drawing.
 */
namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    using Torvoto.Annotations;
    using Components.Parts.DisplaySettingsWithCondition;

    /// <summary>
    ///     表示警报组件模型的接口。
    /// </summary>
    public interface IAlertAndEventModel : IComponentModel, IGraphicModel, IHasComment
    {
        [NotNull]
        IAlertAndEventNormalModel NormalInfo
        {
            get;
        }

        [NotNull]
        IAlertAndEventQueryModel QueryInfo
        {
            get;
        }

        [NotNull]
        IDisplaySettingsWithConditionModel DisplaySettings
        {
            get;
        }

        [NotNull]
        ITableDrawingModel TableDrawing
        {
            get;
        }
    }
}
