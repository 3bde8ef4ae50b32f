/*
 * Sector ring model with the same NotNull parts as the sector: closed-shape lamp, dynamic graph
 * and display settings.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;

namespace FenviDor.Hmi.Components.Graphicses.SectorRing
{
    public interface ISectorRingModel : IComponentModel
    {
        [NotNull] ILampForClosedGraphModel Lamp { get; }

        [NotNull] IDynamicGraphModel DynamicGraph { get; }

        [NotNull] IDisplaySettingModel DisplaySetting { get; }
    }
}
