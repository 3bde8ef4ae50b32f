/*
 * Supplies an EllipseArcResizeHandle as the drag edit operation for every EllipseGraphicsBase item
 * in the designer, built for the extended design item.
 */
using System.Runtime.CompilerServices;
using EditOperations;
using EllipseEditing;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Extensions;
using SHXeLYWMuYurqeArNuf;

namespace EllipseExtensionNamespace
{
    [ExtensionFor(typeof (EllipseGraphicsBase))]
    internal class EllipseExtension : ExtensionItem
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IPointDragOperation CreateEditOperation()
        {
            return new EllipseArcResizeHandle(this.ExtendedItem);
        }

        /// <summary>
        /// Empty override, so the base HideThumbs logic does not run for ellipse items.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void HideThumbs()
        {
        }
    }
}
