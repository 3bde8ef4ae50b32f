using FrameworkElementBehaviors;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using PointerHandlerBases;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace LineBehaviors
{
    /// <summary>
    /// 为Line添加Behavior
    /// </summary>
    [ExtensionFor(typeof (Line), OverrideExtension = typeof (FrameworkElementSelectionHandler))]
    internal class LineSelectionHandler : PointerHandlerBase
    {
    }
}
