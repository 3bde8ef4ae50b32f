/*
 * Meter part model: conditional display, normal meter settings and a dynamic graph. Only
 * DynamicGraphInfo carries the NotNull mark.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;

namespace FenviDor.Hmi.Components.Parts.MeterPart {
    public interface IMeterModel : IComponentModel, IGraphicModel, IHasComment {
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        IMeterNormalModel MeterNormalInfo { get; }
        [NotNull]
        IDynamicGraphModel DynamicGraphInfo { get; }
    }
}
