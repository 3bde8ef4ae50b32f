/*
 * Replaces the Canvas grid adorner for GroupCanvas elements with one that adds nothing, so group
 * canvases show no grid overlay.
 */
using System.Windows.Controls;
using System.Windows;
using Torvoto.Controls;
using FenviDor.GraphicsDesigner.Settings.Grid;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using GridCanvasAdorners;

namespace GroupCanvasAdorners
{
    [ExtensionFor(typeof(GroupCanvas), OverrideExtension = typeof(CanvasGridAdornerProvider))]
    class GroupCanvasGridAdornerProvider : PermanentAdornerProvider
    {
        /// <summary>
        /// The body is empty: base.OnInitialized is not called and no adorner is registered.
        /// </summary>
        protected override void OnInitialized()
        {
        }
    }
}
