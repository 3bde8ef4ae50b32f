using FrameworkElementBehaviors;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using PanelHandlerBases;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace ArcBehaviors
{
    /// <summary>
    /// 为Arc添加Behavior
    /// </summary>
    [ExtensionFor(typeof (Arc), OverrideExtension = typeof (FrameworkElementSelectionHandler))]
    internal class ArcSelectionHandler : SelectionHandlerBase
    {
    }
}
