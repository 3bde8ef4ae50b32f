/*
 * Clockwise (0) or Anticlockwise (1), numbered by declaration order.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public enum SharpBarSectorDirection
    {
        Clockwise,

        Anticlockwise,
    }
}
