/*
 * Gives read access to a graphic's GraphicsDashStyle line settings.
 */
namespace FenviDor.Components
{
    public interface IGraphicsDashStylable
    {
        GraphicsDashStyle DashStyle { get; }
    }
}
