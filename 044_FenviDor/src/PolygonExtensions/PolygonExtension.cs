/*
 * Registers a shape extension for Polygon items that overrides the default shape extension.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Designer.Services;
namespace PolygonExtensions
{
    [ExtensionFor(typeof(Polygon), OverrideExtension = typeof(KSr5BBUbPObIFonfoKp.DefaultShapeExtension))]
    class PolygonExtension : UoRajsUOBWiIFAEOEWD.ShapeExtension
    {
    }
}
