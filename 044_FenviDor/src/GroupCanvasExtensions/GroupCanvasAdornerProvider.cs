/*
 * Registers a permanent adorner provider for GroupCanvas items in place of
 * GroupCanvasDefaultExtension, adding nothing of its own to the base class.
 */
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using GroupCanvasDefaultExtensions;

namespace GroupCanvasExtensions
{
    [ExtensionFor(typeof(GroupCanvas), OverrideExtension = typeof(GroupCanvasDefaultExtension))]
    internal class GroupCanvasAdornerProvider : PermanentAdornerProvider
    {
    }
}
