/*
 * Adds no members to DefaultShape. It gives that shape its own distinct type.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class Pipe:DefaultShape
    {

    }
}
