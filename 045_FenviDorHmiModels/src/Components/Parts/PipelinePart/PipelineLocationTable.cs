/*
 * Named tab frames for a pipeline component's settings areas. The checker, the address provider
 * and the location manager all append or compare these shared instances, so a location built by
 * one is recognized by the others.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart
{
  public static class PipelineLocationTable
  {
    [NotNull]
    public static TabItemLocationFrame PipelineSettings = new TabItemLocationFrame("PipelineSettings");
    [NotNull]
    public static TabItemLocationFrame FlowBlockSettings = new TabItemLocationFrame("FlowBlockSettings");
    [NotNull]
    public static TabItemLocationFrame GraphicsesProperty = new TabItemLocationFrame("GraphicsesProperty");
    [NotNull]
    public static TabItemLocationFrame DynamicGraphInfo = new TabItemLocationFrame("DynamicGraphInfo");

    [NotNull]
    public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");
  }
}
