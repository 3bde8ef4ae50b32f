/*
 * Ellipse component model: normal settings, a closed-shape lamp, a dynamic graph and display
 * settings.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;

namespace FenviDor.Hmi.Components.Graphicses.Ellipse
{
    public interface IEllipseModel : IComponentModel
    {
        /// <summary>
        /// Normal is not marked NotNull, unlike the three parts below it.
        /// </summary>
        IEllipseNormalModel Normal { get; }

        [NotNull] ILampForClosedGraphModel Lamp { get; }

        [NotNull] IDynamicGraphModel DynamicGraph { get; }

        [NotNull] IDisplaySettingModel DisplaySetting { get; }
    }

    /// <summary>
    /// Normal settings hold a settable ellipse type, Ellipse at zero or Circle.
    /// </summary>
    public interface IEllipseNormalModel
    {
        EllipseType EllipseType { get; set; }
    }
}
