/*
 * Registered for GroupCanvas items in place of CanvasResizeAdornerProvider, with no members of its
 * own.
 */
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign.Adorners;
using CanvasResizeExtension;
using Presentation = FenviDor.GraphicsDesigner.Presentation;

namespace GroupCanvasResizeExtension
{
    [ExtensionFor(typeof(Presentation.Shapes.GroupCanvas), OverrideExtension = typeof(CanvasResizeAdornerProvider))]
    class GroupCanvasAdornerProvider : PermanentAdornerProvider
    {
}
}
