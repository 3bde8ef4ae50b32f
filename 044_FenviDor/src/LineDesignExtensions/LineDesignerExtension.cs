/*
 * Registers a resize adorner for Line items that replaces the PointsDesignerExtension registration
 * for that type, so a Line is edited through a LineHandle instead of the general point placement.
 */
#region 0
using DesignerAdorners;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Extensions;
using IndexedPointOperations;
using LineHandleBinding;
using PointsDesignExtensions;
using Line = FenviDor.GraphicsDesigner.Presentation.Shapes.Line;
#endregion
namespace LineDesignExtensions
{
    [ExtensionFor(typeof (Line), OverrideExtension = typeof(PointsDesignerExtension))]
    internal class LineDesignerExtension : ResizeAdornerProvider
    {
        #region exactly first
        /// <summary>
        /// A new LineHandle is built around the design item this extension is attached to.
        /// </summary>
        protected override IIndexedResizeOperation CreateEditOperation()
        {
            return new LineHandle(ExtendedItem);
        }

        #endregion

    }
}
