/*
 * Enum with a single member, Switch, whose value is 0.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public enum GalleryUserType
    {
        Switch,
    }
}
