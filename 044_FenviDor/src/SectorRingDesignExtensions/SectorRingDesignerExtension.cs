/*
 * Gives SectorRing items their own resize adorner, replacing the EllipseDesignerExtension
 * registration for that type, with edits routed through a SectorRingAdapter built on the extended
 * item.
 */
#region 0
using DesignerAdorners;
using EllipseDesignExtensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Extensions;
using IndexedPointOperations;
using SectorRingDesigner;
#endregion
namespace SectorRingDesignExtensions
{
    /// <summary>
    /// 帮助移动扇环大小。
    /// </summary>
    [ExtensionFor(typeof (SectorRing), OverrideExtension = typeof (EllipseDesignerExtension))]
    internal class SectorRingDesignerExtension : ResizeAdornerProvider
    {
        #region exactly first
        protected override IIndexedResizeOperation CreateEditOperation()
        {
            return new SectorRingAdapter(ExtendedItem);
        }

        /// <summary>
        /// Like the ellipse extension, this leaves hiding thumbs empty, so the base step does
        /// nothing here.
        /// </summary>
        protected override void HideThumbs()
        {
        }
        #endregion

    }
}
