/*
 * Selects between Rectangle (0) and Square (1); the values follow declaration order.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public enum RectangleType
    {
        Rectangle,

        Square,
    }
}
