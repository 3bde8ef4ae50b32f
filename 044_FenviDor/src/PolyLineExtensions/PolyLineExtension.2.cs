/*
 * Registers a shape extension for PolyLine items that overrides the default shape extension.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Designer.Services;
namespace PolyLineExtensions
{
    [ExtensionFor(typeof(PolyLine), OverrideExtension = typeof(KSr5BBUbPObIFonfoKp.DefaultShapeExtension))]
    class PolyLineExtension : UoRajsUOBWiIFAEOEWD.ShapeExtension
    {
    }
}
