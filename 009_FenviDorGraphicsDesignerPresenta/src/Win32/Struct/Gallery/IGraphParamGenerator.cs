/*
 * Builds a GraphParam from X and Y scale values and an optional TShadow that may be null.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
    public interface IGraphParamGenerator
    {
        GraphParam GetGraphParam(double scaleX, double scaleY, TShadow? extendedShadow);
    }
}
