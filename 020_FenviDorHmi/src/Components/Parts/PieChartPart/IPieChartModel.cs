/*
 * Top-level pie-chart model grouping normal, background/border, graph property, dynamic graph and
 * conditional display settings. The last two are named through partial namespaces instead of
 * usings.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.PieChartPart
{
    public interface IPieChartModel : IComponentModel, IGraphicModel, IHasComment
    {
        IPieChartNormalModel NormalSettings { get; }
        IPieChartBackgroundAndBorderModel BackgroundAndBorder { get; }
        IPieChartGraphPropertyModel GraphProperty { get; }
        Graphicses.DynamicGraph.IDynamicGraphModel DynamicGraphInfo { get; }
        Parts.DisplaySettingsWithCondition.IDisplaySettingsWithConditionModel DisplaySettings { get; }
    }
}
