/*
 * Gives SectorRing items a SectorRingResizeHandle as their drag edit operation, and overrides
 * HideThumbs to do nothing.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using EllipseExtensionNamespace;
using EHu7dB9lIpPD9lkHyhA;
using SHXeLYWMuYurqeArNuf;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows.Controls;

namespace SectorRingResizeExtensions
{
    /// <summary>
    /// OverrideExtension suppresses EllipseExtension for SectorRing items, so the sector ring
    /// handle takes the place of EllipseArcResizeHandle when this extension applies.
    /// </summary>
    [ExtensionFor(typeof (SectorRing), OverrideExtension = typeof (EllipseExtensionNamespace.EllipseExtension))]
    internal class SectorRingExtension : ExtensionItem
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override EditOperations.IPointDragOperation CreateEditOperation()
        {
            return new SectorRingResizeHandle(this.ExtendedItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void HideThumbs()
        {
        }
    }
}
