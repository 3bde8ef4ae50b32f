/*
 * Base class for drag gestures that move a fixed-size rectangle with the pointer and report it to
 * a rectangle gesture service taken from the design context. Start records the subclass's item
 * bounds, then starts the service with a rectangle of that size placed at the point. Each
 * ResizePoint sends a newly placed rectangle and keeps what the service returns. Commit and Abort
 * both end the service session and then run the subclass hook; subclasses supply the item bounds
 * and the commit work, and may shift the rectangle through GetOffset.
 */
using System;

using ICSharpCode.WpfDesign.Designer.Services;
using System.Windows;
using ICSharpCode.WpfDesign.Designer.Xaml;

namespace Designer.Tools{
    /// <summary>
    /// 用于将拖放操作包装成事务
    /// </summary>
    abstract class RectangleDragTool : PointGestures.IPointResizeGesture
    {
        /// <summary>
        /// 返回设计器起始点的有效尺寸
        /// </summary>
        /// <returns></returns>
        protected abstract Rect GetItemBounds();
        /// <summary>
        /// 完成绘制
        /// </summary>
        protected abstract void OnCommit();
        /// <summary>
        /// 初始绘制矩形
        /// </summary>
        protected Rect GetInitialBounds(){return initialBounds;}
        void SetInitialBounds(Rect value){initialBounds = value;}
        /// <summary>
        /// Set once in Start; only its size is used when placing drag rectangles.
        /// </summary>
        Rect initialBounds;
        /// <summary>
        /// 当前绘制矩形
        /// </summary>
        protected Rect GetCurrentBounds(){return currentBounds;}
        void SetCurrentBounds(Rect value){currentBounds = value;}
        /// <summary>
        /// The rectangle last returned by the service in ResizePoint; it stays at its default value
        /// until the first update.
        /// </summary>
        Rect currentBounds;

        /// <summary>
        /// 获取拖放所关联的上下文。
        /// </summary>
        protected ICSharpCode.WpfDesign.DesignContext GetDesignContext(){return designContext;}
        void SetDesignContext(ICSharpCode.WpfDesign.DesignContext value){designContext = value;}
        ICSharpCode.WpfDesign.DesignContext designContext;

        /// <summary>
        /// 获取拖放操作所使用的事务。
        /// </summary>
        protected RectangleGestures.IRectangleGesture GetAdorner(){return FenviDor.GraphicsDesigner.ServiceContainerExtension.GetPropertyService(GetDesignContext().Services);}

        /// <summary>
        /// 构造可以包装拖放操作的实例。
        /// </summary>
        /// <param name="context">设计器上下文信息。</param>
        protected RectangleDragTool(ICSharpCode.WpfDesign.DesignContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            // The setter is private, so subclasses read the context but cannot replace it.
            this.SetDesignContext(context);
        }

        /// <summary>
        /// 判断当前操作是否已经启动。
        /// </summary>
        public virtual bool IsPointValid(){return false;}

        /// <summary>
        /// 开始拖动操作。
        /// </summary>
        /// <param name="startPoint">拖动的起始位置。</param>
        public void Start(System.Windows.Point startPoint)
        {
            // The hook runs before GetItemBounds, so a subclass can set up state that its bounds
            // are read from.
            OnDragBeginning(startPoint);
            // This must come before GetDragBounds, which takes its size from the initial bounds;
            // without it the first rectangle would have zero size.
            SetInitialBounds(GetItemBounds());
            GetAdorner().Start(GetDragBounds(startPoint));
            OnStarted(startPoint);
        }

        /// <summary>
        /// 继续拖动操作。
        /// </summary>
        /// <param name="currentPoint">拖动的当前位置。</param>
        public void ResizePoint(System.Windows.Point currentPoint){
            // The rectangle returned by the service, not the requested one, is what
            // GetCurrentBounds later reports.
            SetCurrentBounds(GetAdorner().ResizeBounds(GetDragBounds(currentPoint)));}
        /// <summary>
        /// 提交拖动操作。
        /// </summary>
        public void Commit(){
            GetAdorner().CommitChanges();
            OnCommit();
        }
        /// <summary>
        /// 中断拖动操作。
        /// </summary>
        public void Abort(){
            // Ends the service session the same way Commit does, then runs the abort hook.
            GetAdorner().CommitChanges();
            OnAborted();
        }
        #region Virtual Methods
        /// <summary>
        /// 处理启动拖动操作前的初始化任务。
        /// </summary>
        /// <param name="startPoint">拖动的起始位置。</param>
        protected virtual void OnDragBeginning(System.Windows.Point startPoint) { }
        /// <summary>
        /// 处理启动拖动操作的任务。
        /// </summary>
        /// <param name="startPoint">拖动的起始位置。</param>
        protected virtual void OnStarted(System.Windows.Point startPoint) { }
        /// <summary>
        /// 处理中断拖动操作的任务。
        /// </summary>
        protected virtual void OnAborted() { }
        #endregion

        /// <summary>
        /// 计算绘制所用的矩形。
        /// </summary>
        /// <param name="startPoint">当前所在的位置。</param>
        /// <returns>应该用于绘制的矩形。</returns>
        protected Rect GetDragBounds(Point startPoint)
        {
            // The top-left corner sits at the pointer, the size is the initial size, and the
            // result is then shifted by GetOffset; for point (100, 50), a 20 by 10 item and offset
            // (-5, -3), the result is at (95, 47) with size 20 by 10. The base offset is zero, so
            // by default the corner sits exactly on the pointer.
            Rect rect = new Rect(startPoint, GetInitialBounds().Size);
            rect.Offset(GetOffset());
            return rect;
        }

        /// <summary>
        /// 获取算是在拖动操作过程中鼠标偏离拖动载体起始位置的差距。
        /// </summary>
        /// <returns>偏离的向量。</returns>
        protected virtual Vector GetOffset() { return new Vector(); }
    }
}
