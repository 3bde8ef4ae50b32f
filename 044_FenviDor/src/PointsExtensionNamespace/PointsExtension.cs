/*
 * Gives PointsGraphicsBase items a PointsDragBehavior as their drag edit operation, created for
 * the extended design item.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign.Extensions;
using PointsEditing;
using SHXeLYWMuYurqeArNuf;
using System.Windows.Controls;

namespace PointsExtensionNamespace
{
    /// <summary>
    /// OverrideExtension makes this replace the base ExtensionItem registration for these items;
    /// LineExtension in turn overrides this class for Line items.
    /// </summary>
    [ExtensionFor(typeof(PointsGraphicsBase), OverrideExtension = typeof(SHXeLYWMuYurqeArNuf.ExtensionItem))]
    internal class PointsExtension : ExtensionItem
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override EditOperations.IPointDragOperation CreateEditOperation()
        {
            return new PointsDragBehavior(this.ExtendedItem);
        }
    }
}
