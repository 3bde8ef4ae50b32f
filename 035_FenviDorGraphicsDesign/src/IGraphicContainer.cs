using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// A graphic that holds other graphics: a screen, a group.
    /// </summary>
    public interface IGraphicContainer : IGraphic, IGraphicContainerModel
    {
        /// <summary>
        /// The graphics directly inside this container.
        /// </summary>
        GraphicsCollection Graphicses { get; }
    }
}
