using FenviDor.Hmi.Components;
using GraphicParts;

namespace GraphicBuilders2
{
    /// <summary>
    /// Gives the layout builder of a graphic by its type (GraphicBuilders.GraphicModelFactory).
    /// </summary>
    internal interface IGraphicElementBuilder
    {
        ISwitchPartLayout CreateElement(IGraphicModel graphic);
    }
}
