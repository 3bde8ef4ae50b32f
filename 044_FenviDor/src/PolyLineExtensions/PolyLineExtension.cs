/*
 * Attaches ShapeExtensionBase behaviour to PolyLine items, overriding PolyLineOverrideExtension
 * for that type.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace PolyLineExtensions
{
    [ExtensionFor(typeof(PolyLine), OverrideExtension = typeof(PolyLineOverrideExtension))]
    internal class PolyLineExtension : ShapeExtensionBase
    {
    }
}
