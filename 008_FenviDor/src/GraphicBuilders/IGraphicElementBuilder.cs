using FenviDor.Hmi.Components;
using GraphicParts;

namespace GraphicBuilders
{
    /// <summary>
    /// Gives the layout builder of a graphic by its type (GraphicBuilders.GraphicModelFactory).
    /// </summary>
    internal interface IGraphicElementBuilder
    {
        ISwitchPartLayout CreateElement(IGraphicModel graphic);
    }
}
