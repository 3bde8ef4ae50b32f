/*
 * Rectangle component model: normal settings, a closed-shape lamp, a dynamic graph and display
 * settings.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;

namespace FenviDor.Hmi.Components.Graphicses.Rectangle
{
    public interface IRectangleModel : IComponentModel
    {
        /// <summary>
        /// Normal is the only part not marked NotNull.
        /// </summary>
        IRectangleNormalModel Normal { get; }

        [NotNull] ILampForClosedGraphModel Lamp { get; }

        [NotNull] IDynamicGraphModel DynamicGraph { get; }

        [NotNull] IDisplaySettingModel DisplaySetting { get; }
    }

    /// <summary>
    /// RectangleType chooses Rectangle, Square or DashLine; the default value zero is Rectangle.
    /// </summary>
    public interface IRectangleNormalModel
    {
        RectangleType RectangleType { get; set; }
    }
}
