/*
 * Four drawing modes, Normal, Resize, Edit and Drawing, implicitly numbered 0 to 3.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public enum DrawingMode
    {
        Normal,

        Resize,

        Edit,

        Drawing,
    }
}
