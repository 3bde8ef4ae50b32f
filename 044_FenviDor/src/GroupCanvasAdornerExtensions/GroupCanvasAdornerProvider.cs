/*
 * Registers this permanent adorner provider for GroupCanvas items in the WPF designer, replacing
 * GroupCanvasOverrideExtension, and its constructor passes the instance to SetupAdorners.
 */
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace GroupCanvasAdornerExtensions
{
    [ExtensionFor(typeof(GroupCanvas), OverrideExtension = typeof(GroupCanvasOverrideExtension))]
    internal partial class GroupCanvasAdornerProvider : PermanentAdornerProvider
    {
        public GroupCanvasAdornerProvider()
        {
            SetupAdorners(this);
        }
    }
}
