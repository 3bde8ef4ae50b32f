/*
 * Turns a WPF drag data object into a gesture object and passes each drag step on to it.
 * BeginDragFromData reads the data, builds a move or copy operation into activeTool and starts it
 * at the given point. UpdateDragPosition, CanStartActiveTool, CommitActiveTool and AbortActiveTool
 * then call that same object through the IPointResizeGesture interface. Commit and abort clear
 * activeTool, so these calls need a new BeginDragFromData before they are used again. CanDrop
 * checks only which formats are present and does not read them.
 */
using System;
using System.Linq;
using System.Windows;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Operations;

using ICSharpCode.WpfDesign;

namespace Designer.DragDrop
{
    /// <summary>
    /// 用于开始拖动控件，或者接受拖放数据。
    /// </summary>
    class DragDropHandler
    {
        /// <summary>
        /// Kept as object and cast back to DesignContext each time an operation is built; the
        /// constructor stores only a non-null DesignContext here.
        /// </summary>
        private readonly object designContext;
        /// <summary>
        /// The gesture of the drag in progress; it is null before the first BeginDragFromData and
        /// after a commit or abort.
        /// </summary>
        private object activeTool;

        /// <summary>
        /// 构造可执行拖动或放置任务的实例。
        /// </summary>
        /// <param name="context">可能会触发拖动或接受拖动的设计器上下文。</param>
        public DragDropHandler(ICSharpCode.WpfDesign.DesignContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            designContext = context;
        }

        /// <summary>
        /// 获取一个值表示是否已经开始执行拖动操作。
        /// </summary>
        public bool CanStartActiveTool(){return ((PointGestures.IPointResizeGesture)activeTool).IsPointValid();}
        /// <summary>
        /// 开始执行基于拖动的操作。
        /// </summary>
        public void BeginDragFromData(System.Windows.Point point, IDataObject data)
        {
            // The operation is built before Start, so a data read failure throws before any
            // gesture is started.
            CreateOperation(data);
            ((PointGestures.IPointResizeGesture)activeTool).Start(point);
        }
        /// <summary>
        /// 继续执行基于拖动的操作。
        /// </summary>
        public void UpdateDragPosition(System.Windows.Point point){ ((PointGestures.IPointResizeGesture)activeTool).ResizePoint(point);}
        /// <summary>
        /// 提交操作。
        /// </summary>
        public void CommitActiveTool(){ ((PointGestures.IPointResizeGesture)activeTool).Commit(); activeTool = null; }
        /// <summary>
        /// 取消拖动操作。
        /// </summary>
        public void AbortActiveTool()
        { ((PointGestures.IPointResizeGesture)activeTool).Abort(); activeTool = null; }

        /// <summary>
        /// 基于指定的数据判断将发生的拖动操作的类型。
        /// </summary>
        public bool CanDrop(IDataObject data){ return data != null && (data.GetDataPresent(typeof(FenviDor.GraphicsDesign.DragDropMoveData)) || data.GetDataPresent(typeof(FenviDor.GraphicsDesign.DragDropCopyData))); }

        /// <summary>
        /// 解析数据转换成可以接受载体进行操作的实现。
        /// </summary>
        private void CreateOperation(IDataObject data)
        {
            // Move is tested before copy, so data that carries both formats is handled as a move.
            if (data.GetDataPresent(typeof(FenviDor.GraphicsDesign.DragDropMoveData)))
            {
                FenviDor.GraphicsDesign.DragDropMoveData moveData;
                try { moveData = data.GetData(typeof(FenviDor.GraphicsDesign.DragDropMoveData)) as FenviDor.GraphicsDesign.DragDropMoveData;}
                catch (Exception exp) { throw new DragDropDataNotReadedException(DragDropDataType.Move, exp); }
                // Ghost moves and drags of zero or several items use DragDropMoveOperation, and a
                // single item without ghost move uses DragDropMoveOperation2; for example, three
                // items pick the first class, while one item with UseGhostMove false picks the
                // second.
                if (moveData.UseGhostMove || Enumerable.Count(moveData.Data) != 1)
                    activeTool = new DragDropOperations.DragDropMoveOperation((ICSharpCode.WpfDesign.DesignContext)designContext, moveData);
                else
                    activeTool = new DragDropMoveOperations.DragDropMoveOperation2((ICSharpCode.WpfDesign.DesignContext)designContext, moveData);
            }
            else if (data.GetDataPresent(typeof(FenviDor.GraphicsDesign.DragDropCopyData)))
            {
                FenviDor.GraphicsDesign.DragDropCopyData copyData;
                // This is a direct cast inside the try, so a value of another type is reported as
                // a copy read failure.
                try { copyData = (FenviDor.GraphicsDesign.DragDropCopyData)data.GetData(typeof(FenviDor.GraphicsDesign.DragDropCopyData)); }
                catch (Exception exp) { throw new DragDropDataNotReadedException(DragDropDataType.Copy, exp); }
                activeTool = new DragDropOperations.DragDropCopyOperation((ICSharpCode.WpfDesign.DesignContext)designContext, copyData);
            }
            else throw new InvalidOperationException("未知的拖动数据。");
        }
    }
}
