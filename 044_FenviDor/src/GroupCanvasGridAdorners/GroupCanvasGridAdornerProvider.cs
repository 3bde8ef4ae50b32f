/*
 * Declares a memberless adorner provider for GroupCanvas that overrides CanvasGridAdornerProvider
 * there, so that provider's grid is not used on group canvases.
 */
using System.Windows;
using CanvasGridAdorners;
using Csla;
using Torvoto.Controls;
using FenviDor.GraphicsDesigner.Settings.Grid;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;

namespace GroupCanvasGridAdorners
{
    [ExtensionFor(typeof(GroupCanvas), OverrideExtension = typeof(CanvasGridAdornerProvider))]
    class GroupCanvasGridAdornerProvider : PermanentAdornerProvider
    {
    }
}
