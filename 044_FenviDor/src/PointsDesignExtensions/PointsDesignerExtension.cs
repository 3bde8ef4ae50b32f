/*
 * Provides move and resize editing for PointsGraphicsBase items, taking the place of the plain
 * ResizeAdornerProvider registration and sending edits to a PointsGraphicsPlacement built on the
 * extended item.
 */
#region 0
using DesignerAdorners;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Extensions;
using IndexedPointOperations;
using PointsGraphicsDesign;
#endregion
namespace PointsDesignExtensions
{
    /// <summary>
    /// 帮助移动与缩放的扩展。
    /// </summary>
    [ExtensionFor(typeof (PointsGraphicsBase), OverrideExtension = typeof (ResizeAdornerProvider))]
    internal class PointsDesignerExtension : ResizeAdornerProvider
    {
        #region exactly first
        /// <summary>
        /// The Line extension overrides this registration, so Line items get their own handle
        /// instead of this placement.
        /// </summary>
        protected override IIndexedResizeOperation CreateEditOperation()
        {
            return new PointsGraphicsPlacement(ExtendedItem);
        }

        #endregion

    }
}
