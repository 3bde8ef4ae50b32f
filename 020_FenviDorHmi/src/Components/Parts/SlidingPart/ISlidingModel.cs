/*
 * Top-level sliding part model. It holds two graphic property sets, one for the background and one
 * for the slider, plus display, general, control and dynamic graph settings.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Components.Parts.SlidingPart
{
    public interface ISlidingModel : IComponentModel, IGraphicModel, IHasComment
    {
        IGraphPropertyModel BackgroundGraph { get; }
        IGraphPropertyModel SliderGraph { get; }
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        ISlidingGeneraModel SlidingGenera { get; }
        IControlSettingsPropertyModel ControlSettings { get; }
        /// <summary>
        /// DynamicGraphInfo is the only section annotated NotNull here.
        /// </summary>
        [NotNull]
        IDynamicGraphModel DynamicGraphInfo { get; }

    }
}
