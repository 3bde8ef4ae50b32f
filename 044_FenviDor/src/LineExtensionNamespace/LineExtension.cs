/*
 * Gives Line items in the designer a LineResizeHandle as their drag edit operation, built around
 * the extended design item.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign.Extensions;
using App.Handles.Line;
using EditOperations;
using SHXeLYWMuYurqeArNuf;
using PointsExtensionNamespace;
using System.Windows.Controls;

namespace LineExtensionNamespace
{
    /// <summary>
    /// OverrideExtension means PointsExtension is not used on Line items when this extension
    /// applies, so lines get this handle instead of generic point dragging.
    /// </summary>
    [ExtensionFor(typeof (Line), OverrideExtension = typeof (PointsExtensionNamespace.PointsExtension))]
    internal class LineExtension : ExtensionItem
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IPointDragOperation CreateEditOperation()
        {
            return new LineResizeHandle(this.ExtendedItem);
        }
    }
}
