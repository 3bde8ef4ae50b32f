/*
 * Attaches to PolyLine shapes a selection handler that overrides the framework-element one and
 * inherits all behavior from its base.
 */
namespace PolyLineExtensions
{
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using ICSharpCode.WpfDesign.Extensions;
    
    
    [ExtensionForAttribute(typeof(PolyLine), OverrideExtension=typeof(FrameworkElementBehaviors.FrameworkElementSelectionHandler))]
    internal class PolyLineSelectionExtension : PointerHandlerBases.PointerHandlerBase {
    }
}
