/*
 * Elbow component model in the meter namespace: graph property, conditional display and a dynamic
 * graph. Only the dynamic graph carries NotNull.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Components.Parts.MeterPart {
    public interface IElbowComponentModel : IComponentModel, IGraphicModel, IHasComment {
        IGraphPropertyModel GraphicsesProperty { get; }
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        [NotNull]
        IDynamicGraphModel DynamicGraphInfo { get; }
    }
}
