/*
 * Registers a resize adorner for EllipseGraphicsBase items in the WPF designer, which edits the
 * item through an EllipseArcHandle built on it.
 */
#region 0
using DesignerAdorners;
using EllipseArcBinding;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Extensions;
using IndexedPointOperations;
#endregion
namespace EllipseDesignExtensions
{
    [ExtensionFor(typeof (EllipseGraphicsBase))]
    internal class EllipseDesignerExtension : ResizeAdornerProvider
    {
        #region exactly first
        protected override IIndexedResizeOperation CreateEditOperation()
        {
            return new EllipseArcHandle(ExtendedItem);
        }

        /// <summary>
        /// This empty override makes the base class's hide-thumbs step do nothing for ellipse
        /// items.
        /// </summary>
        protected override void HideThumbs()
        {
        }
        #endregion

    }
}
