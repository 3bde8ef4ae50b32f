/*
 * Top-level pipeline model: pipe settings, flow-block settings, graphic properties reused from the
 * switch part, dynamic graph info and conditional display settings.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Components.Parts.PipelinePart.Normal;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Components.Parts.PipelinePart
{
	public interface IPipelineModel : IComponentModel, IGraphicModel, IHasComment
	{
		IPipelineNormalModel PipelineSettings { get; }
		IFlowBlockNormalModel FlowBlockSettings { get; }
		IGraphPropertyModel GraphicsesProperty { get; }
		/// <summary>
		/// DynamicGraphInfo is the only one of the five sections annotated NotNull.
		/// </summary>
		[NotNull]
		IDynamicGraphModel DynamicGraphInfo { get; }
		IDisplaySettingsWithConditionModel DisplaySettings { get; }
	}
}
