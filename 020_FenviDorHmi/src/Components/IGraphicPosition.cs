/*
 * Position and size of a graphic with min and max bounds, as a read-only view and a settable one.
 */
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components
{
    public interface IReadonlyGraphicPosition
    {
        double X { get; }
        double Y { get; }
        double Width { get; }
        double Height { get; }
        double MinWidth { get; }
        double MinHeight { get; }
        double MaxWidth { get; }
        double MaxHeight { get; }

    }
    /// <summary>
    /// Each new property hides the read-only one and adds a setter; through
    /// IReadonlyGraphicPosition the same names stay get-only.
    /// </summary>
    public interface IGraphicPosition: IReadonlyGraphicPosition
    {
        new double X { get; set; }
        new double Y { get; set; }
        new double Width { get; set; }
        new double Height { get; set; }
        new double MinWidth { get; set; }
        new double MinHeight { get; set; }
        new double MaxWidth { get; set; }
        new double MaxHeight { get; set; }
    }
}
