using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Resizing;

namespace GroupResizing
{
    /// <summary>
    /// Keeps the canvas resize thumbs away from group canvases.
    /// </summary>
    [ExtensionFor(typeof(GroupCanvas), OverrideExtension = typeof(CanvasResizeAdornerProvider))]
    internal class GroupCanvasResizeAdornerProvider : PermanentAdornerProvider
    {
        public GroupCanvasResizeAdornerProvider()
        {
        }
    }
}
