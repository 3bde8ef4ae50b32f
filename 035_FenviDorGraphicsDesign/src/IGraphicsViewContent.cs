/*
 * Describes a graphics design view that joins tool service, undo/redo and outline hosting with
 * access to its graphic container model and the WPF designer's context and surface.
 */
using FenviDor.UndoRedo;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形设计视图接口.
    /// </summary>
    public interface IGraphicsViewContent : IToolServiceHost, IUndoRedo, IOutlineContentHost
    {
        /// <summary>
        /// 获取内容的模型.
        /// </summary>
        IGraphicContainer Model
        {
            // The content's root graphic container.
            get;
        }

        /// <summary>
        /// 获取设计视图的上下文.
        /// </summary>
        DesignContext DesignContext
        {
            get;
        }

        /// <summary>
        /// 获取设计视图的设计面.
        /// </summary>
        DesignSurface DesignSurface
        {
            get;
        }
    }
}
