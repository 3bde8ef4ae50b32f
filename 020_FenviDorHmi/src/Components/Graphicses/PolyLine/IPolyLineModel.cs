/*
 * Polyline component model with the same three NotNull parts as the line: open-shape lamp, dynamic
 * graph and display settings.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Lamp;

namespace FenviDor.Hmi.Components.Graphicses.PolyLine
{
    public interface IPolyLineModel : IComponentModel
    {
        [NotNull] ILampForUnClosedGraphModel Lamp { get; }

        [NotNull] IDynamicGraphModel DynamicGraph { get; }

        [NotNull] IDisplaySettingModel DisplaySetting { get; }
    }
}
