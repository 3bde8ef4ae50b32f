/*
 * Declares the canvas component model, which is a component, a graphic and a commented item at
 * once. Its three sub-models are marked NotNull and hold the canvas's normal settings, the
 * conditional display settings and a dynamic graph.
 */
namespace FenviDor.Hmi.Components.Parts.CanvasComponentPart
{
    using Torvoto.Annotations;
    using Components.Graphicses.DynamicGraph;
    using Components.Parts.DisplaySettingsWithCondition;

    /// <summary>
    ///     表示画布组件模型的接口。
    /// </summary>
    public interface ICanvasComponentModel : IComponentModel, IGraphicModel, IHasComment
    {
        [NotNull]
        ICanvasComponentNormalModel NormalInfo
        {
            get;
        }

        [NotNull]
        IDisplaySettingsWithConditionModel DisplaySettings
        {
            get;
        }

        [NotNull]
        IDynamicGraphModel DynamicGraphInfo
        {
            get;
        }
    }
}
