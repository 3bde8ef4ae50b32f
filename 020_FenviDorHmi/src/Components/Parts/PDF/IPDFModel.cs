/*
 * Top-level PDF part model: normal page and zoom settings, conditional display settings and
 * dynamic graph info, each annotated NotNull.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Components.Parts.PDF
{
	public interface IPDFModel : IComponentModel, IGraphicModel, IHasComment
	{
		[NotNull]
		IPDFNormalModel NormalInfo { get; }

		[NotNull]
		IDisplaySettingsWithConditionModel DisplaySettings { get; }

		[NotNull]
		IDynamicGraphModel DynamicGraphInfo { get; }
	}
}
