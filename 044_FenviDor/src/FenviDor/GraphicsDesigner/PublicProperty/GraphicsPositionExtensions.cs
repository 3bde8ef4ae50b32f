using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    /// <summary>
    /// The setters FunOk calls on a graphic's position: each writes one coordinate or size of the
    /// position itself.
    /// </summary>
    internal static class GraphicsPositionExtensions
    {
        internal static void SetX(this IGraphicPosition position, double value)
        {
            position.X = value;
        }

        internal static void SetY(this IGraphicPosition position, double value)
        {
            position.Y = value;
        }

        internal static void SetWidth(this IGraphicPosition position, double value)
        {
            position.Width = value;
        }

        internal static void SetHeight(this IGraphicPosition position, double value)
        {
            position.Height = value;
        }
    }
}
