using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

namespace GroupCanvasBehaviors
{
    /// <summary>
    /// 为GroupCanvas添加Behavior
    /// </summary>
    [ExtensionFor(typeof (GroupCanvas), OverrideExtension = typeof (ICSharpCode.WpfDesign.Designer.Extensions.PanelSelectionHandler))]
    internal class GroupCanvasBehavior : BehaviorExtension
    {
    }
}
