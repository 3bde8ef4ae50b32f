/*
 * Arc component model: an open-shape lamp, a dynamic graph and display settings.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Lamp;

namespace FenviDor.Hmi.Components.Graphicses.Arc
{
    public interface IArcModel : IComponentModel
    {

        /// <summary>
        /// The open-shape lamp has one control address and no word address, unlike the closed
        /// shapes.
        /// </summary>
        [NotNull] ILampForUnClosedGraphModel Lamp { get; }

        [NotNull] IDynamicGraphModel DynamicGraph { get; }

        [NotNull] IDisplaySettingModel DisplaySetting { get; }
    }
}
