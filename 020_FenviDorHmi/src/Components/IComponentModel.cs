/*
 * Base for component models: a graphic with a comment and an int component id.
 */
using FenviDor.Hmi.Components.Graphicses;

namespace FenviDor.Hmi.Components
{

    public interface IComponentModel : IGraphicModel, IHasComment
    {
        int ComponentId { get; }
    }
}
