/*
 * Runs an interactive resize of a design item as a preview, then applies the real change in one
 * separate operation. Start records the drag alignment, the item's original bound and an anchor
 * point derived from them. Resize turns each drag delta into a new size and bound around that
 * anchor and pushes it to the layout's resize session. Commit stops the preview and replays only
 * the last delta through a ResizeOperation, while Abort and Dispose only stop the preview. Start
 * must run first, since Resize and Commit read the fields it sets.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using System.Windows.Media;

namespace ResizeOperations
{
    internal class ResizeSession : IResizeOperation, IDisposable
    {
        #region 字段
        private readonly DesignItem itemToResize;

        private PlacementAlignment dragAlignment;

        private Rect originResizeBound;

        /// <summary>
        /// Holds only the latest delta, not a running sum: Resize overwrites it on each call and
        /// Commit replays it.
        /// </summary>
        private Vector totalMovement;

        /// <summary>
        /// left/top anchor point(in DesignPanel's logical coordinate)
        /// </summary>
        /// <remarks>
        /// 逻辑坐标与绝对坐标的关系：
        /// 逻辑坐标点  =  绝对坐标点 / Canvas.zoomFactor
        /// 绝对坐标点  =  逻辑坐标点 * Canvas.zoomFactor
        /// </remarks>
        private Point relativeFixedPoint;

        #endregion

        private IResizeSession Session
        {
            // Looked up again on each access and cast to IResizeSession, so the cast throws if the
            // layout does not implement it.
            get { return (IResizeSession)itemToResize.Services.GetDesignLayout(); }
        }

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="itemToResize">被描述图形的DesignItem</param>
        public ResizeSession(DesignItem itemToResize)
        {
            if (itemToResize == null)
                throw new ArgumentNullException("itemToResize");
            this.itemToResize = itemToResize;
        }
        #endregion

        #region IResizeOperation 成员
        /// <summary>
        /// 启动ResizeSession
        /// </summary>
        public void Start(PlacementAlignment alignment)
        {
            dragAlignment = alignment;

            FrameworkElement itemView = itemToResize.View as FrameworkElement;
            GraphicParam graphicParam;
            // Every later size is computed from this original bound, so each delta is measured
            // from the start of the drag, not from the previous preview.
            originResizeBound = itemView.GetRelativeRect();
            graphicParam = (GraphicParam)itemToResize.GetGraphicParam();
            //拖动锚点，点结果
            relativeFixedPoint = calculateFinalFixedPoint(dragAlignment, originResizeBound, graphicParam);

            // If the layout is a ShapeArranger, it receives the bound and graphic parameters, and
            // Session.Start is skipped.
            ShapeArranger arranger = Session as ShapeArranger;
            if (arranger != null)
            {
                arranger.Arrange(originResizeBound, graphicParam);
                return;
            }
            Session.Start(originResizeBound);
        }

        public void Resize(Vector delta)
        {
            GraphicParam graphicParam = (GraphicParam)itemToResize.GetGraphicParam();
            Size newSize = GraphicAlgorithm.GetNewSize(originResizeBound.Size, delta, graphicParam, dragAlignment);

            //新包围盒
            totalMovement = delta;
            Point fixedPoint = AlignmentPoints.GetRelativeFixedPoint(dragAlignment);
            // Mirrors the fixed point to the opposite side of the unit box; for example, (0,0)
            // becomes (1,1).
            fixedPoint = new Point(1 - fixedPoint.X, 1 - fixedPoint.Y);
            Rect newBound = GraphicAlgorithm.GetNewBound(relativeFixedPoint, fixedPoint, graphicParam, newSize);

            Session.SetRect(newBound);
        }

        /// <summary>
        /// 提交
        /// </summary>
        public void Commit()
        {
            Session.Stop();
            //完成resize
            preComplete(totalMovement);
        }

        /// <summary>
        /// 中止
        /// </summary>
        public void Abort()
        {
            Session.Stop();
        }
        #endregion

        /// <summary>
        /// 真正进行实现
        /// </summary>
        /// <param name="delta"></param>
        void preComplete(Vector delta)
        {
            // The real change goes through a fresh ResizeOperation, which is started, resized by
            // the last delta, committed and then disposed by the using block.
            using (ResizeOperation op = new ResizeOperation(itemToResize))
            {
                op.Start(dragAlignment);
                op.Resize(delta);
                op.Commit();
            }
        }

        #region helper
        static Point calculateFinalFixedPoint(PlacementAlignment alignment, Rect originResizeBound, GraphicParam graphicParam)
        {
            Point relFixedPoint = AlignmentPoints.GetRelativeAlignmentPoint(alignment);
            // Scales the relative point to the bound's size; for example, (1, 0.5) on a 200x100
            // bound gives (200, 50).
            relFixedPoint = new Point(relFixedPoint.X * originResizeBound.Width, relFixedPoint.Y * originResizeBound.Height);

            //relFixedPoint需要进行变换，获得逻辑坐标空间的逻辑锚点
            Matrix transform = GraphicAlgorithm.GetRotateMatrix(originResizeBound.Size, graphicParam);

            //relFixedPoint需要进行变换，平移到绘图区域的左上角
            transform.Translate(originResizeBound.Left, originResizeBound.Top);
            // The rotation comes before the translation, so the point is rotated in the shape's
            // local frame and then moved to the bound's top-left in logical coordinates.
            return transform.Transform(relFixedPoint);
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            // Only stops the preview and never commits, so disposing without calling Commit
            // discards the resize.
            Abort();
        }
        #endregion
    }
}
