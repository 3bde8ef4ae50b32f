/*
 * Selects between Ellipse (0) and Circle (1); the values follow declaration order.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public enum EllipseType
    {
        Ellipse,

        Circle,
    }
}
