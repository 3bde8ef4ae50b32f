/*
 * Replaces PanelSelectionHandler on GroupCanvas with an empty behavior, so that handler is not
 * attached to group canvases.
 */
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace GroupCanvasExtensions
{
    [ExtensionFor(typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.GroupCanvas), OverrideExtension = typeof(PanelSelectionHandler))]
    class GroupCanvasBehavior : BehaviorExtension
    {
    }
}
