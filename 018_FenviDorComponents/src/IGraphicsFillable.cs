/*
 * Gives read access to a graphic's GraphicsFill setting.
 */
namespace FenviDor.Components
{
    public interface IGraphicsFillable
    {
        GraphicsFill Fill { get; }
    }
}
