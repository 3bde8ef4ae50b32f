using FenviDor.Hmi.Components;
using LayoutBuild;

namespace GraphicFactories
{
    /// <summary>
    /// The factory that wraps a graphic in the builder of its build output (GraphicElementFactory implements it,
    /// the window and group builders hold it and call CreateElement through it).
    /// </summary>
    internal interface IGraphicElementFactory
    {
        ILayoutBuildItems CreateElement(IGraphicModel graphic);
    }
}
