/*
 * Adds line and fill views to a component adapter and chooses them once, at construction. A null
 * dash style or fill record gets the shared NotUsedLine or NotUsedFill instance that ignores
 * edits. Otherwise a new adapter wraps the given record.
 */
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Graphic;

namespace FenviDor.Components.GraphicAdapters
{
    class VectorAdapter : ComponentAdapter, IVector
    {
        public ILine Line { get; private set; }
        public IFill Fill { get; private set; }

        public VectorAdapter([NotNull] IComponent component, [CanBeNull] IGraphicsDashStyle graphicsDashStyle, [CanBeNull]GraphicsFill graphicsFill) : base(component)
        {
            Line = graphicsDashStyle == null ? NotUsedLine.Instance : new LineAdapter(graphicsDashStyle);
            Fill = graphicsFill == null ? NotUsedFill.Instance : new FillAdapter(graphicsFill);
        }
    }
}
