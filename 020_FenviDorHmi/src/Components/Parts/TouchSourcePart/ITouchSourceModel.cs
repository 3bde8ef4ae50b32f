/*
 * Touch source component: adds generic touch-simulation settings and dynamic graph info to the
 * shared component, graphic and comment contracts.
 */
namespace FenviDor.Hmi.Components.Parts.TouchSourcePart
{
	using Torvoto.Annotations;
	using FenviDor.Hmi.Components.Graphicses.DynamicGraph;

	public interface ITouchSourceModel : IComponentModel, IGraphicModel, IHasComment
	{
        /// <summary>
        /// 通信データソース
        /// </summary>
        [NotNull]
        ITouchSourceGenericModel GenericSettings { get; }

        [NotNull]
        IDynamicGraphModel DynamicGraphInfo { get; }
	}
}
