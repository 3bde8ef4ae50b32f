/*
 * Line component model with the open-shape lamp, a dynamic graph and display settings, each
 * NotNull; the polyline and arc models have the same parts.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Lamp;

namespace FenviDor.Hmi.Components.Graphicses.Line
{
    public interface ILineModel : IComponentModel
    {
        [NotNull] ILampForUnClosedGraphModel Lamp { get; }

        [NotNull] IDynamicGraphModel DynamicGraph { get; }

        [NotNull] IDisplaySettingModel DisplaySetting { get; }
    }
}
