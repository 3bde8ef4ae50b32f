using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.Designer
{
    /// <summary>
    /// 图形缩放操作
    /// </summary>
    class RootResizeOperation : ResizeOperation
    {
        public RootResizeOperation([NotNull]DesignItem designItem)
            : base(designItem)
        {
        }

        /// <summary>
        /// Only width and height are set, never position, so the root element stays anchored while
        /// resized.
        /// </summary>
        protected override void ResizeCore(Rect newBound)
        {
            var item = (FrameworkElement) ItemToResize.View;
            // SetCurrentValue keeps any existing binding on Width and Height, where a plain
            // assignment would replace it.
            item.SetCurrentValue(FrameworkElement.WidthProperty, newBound.Width);
            item.SetCurrentValue(FrameworkElement.HeightProperty, newBound.Height);
        }
    }

    /// <summary>
    /// 放大缩小功能交互逻辑
    /// </summary>
    // Only for the graph state canvas, the root of the graph designer: built into the one library, an extension for
    // every FrameworkElement would replace the screen designer's resize of each item too.
    [ExtensionFor(typeof(GraphStatusCanvas), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class RootResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        public RootResizeThumbExtension()
            : base(false, false)
        {
        }

        protected override IResizeOperation CreateResizeOperation()
        {
            return new RootResizeOperation(ExtendedItem);
        }
    }
}
