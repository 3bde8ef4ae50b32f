/*
 * Clavate (0) or Sector (1) bar form, numbered by declaration order.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public enum SharpBarShape
    {
        Clavate,

        Sector,
    }
}
