/*
 * Drives a live resize of one design item. Start fixes the point opposite the dragged handle. Each
 * Resize turns the drag vector into a new rotated bound around that point and sends it to a
 * rectangle-operation preview service. Commit ends the preview, then replays the last drag through
 * a ResizeOperation to apply it. Resize, Commit and Abort depend on the direction, origin bounds
 * and fixed point that Start sets.
 */
using System;
using ICSharpCode.WpfDesign;

using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations.Resize;
using System.Windows;

using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Algorithm;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation;
using ElementGeometry;
using PlacementGeometry;
using RectangleOperations;

namespace DesignerResizing
{
    internal class ResizeSession : IResizeOperation, IDisposable
    { 
        #region Fields
        /// <summary>
        /// Held as object but cast to DesignItem throughout; the constructor rejects null.
        /// </summary>
        private readonly object toResize;

        private PlacementAlignment _direction;
        private Rect _originBound;
        private Vector _dragVector;

        /// <summary>
        /// Position of the handle opposite the dragged one, which stays put while resizing.
        /// </summary>
        private Point fixedPoint;
        #endregion

        /// <summary>
        /// Fetched from the item's services on every access rather than cached.
        /// </summary>
        private IRectangleOperation RectangleOperation
        {
            get
            {
                return (IRectangleOperation)ServiceContainerExtension.GetRectangleOperation(((DesignItem)toResize).Services);
            }
        }

        #region Infrastructure

        public ResizeSession(DesignItem itemToResize)
        {
            if (itemToResize == null)
                throw new ArgumentNullException("itemToResize");

            this.toResize = itemToResize;
        }

        public void Start(PlacementAlignment a)
        {
            _direction = a;

            var view = (toResize as DesignItem).View as FrameworkElement;
            _originBound = ElementExtensions.GetBounds(view);

            GraphicParam gp = DesignItemExtension.CreateGraphicParam((DesignItem)toResize);

            fixedPoint = GetPoint(_direction, _originBound, gp);

            // A ContextMenuService also receives the graphic parameters; any other rectangle
            // operation gets only the starting bounds.
            if (RectangleOperation is ContextMenuService)
                (RectangleOperation as ContextMenuService).Start(_originBound, gp);
            else
                RectangleOperation.Start(_originBound);
        }

        public void Resize(Vector a)
        {
            // Kept so Commit can replay the final drag.
            _dragVector = a;

            GraphicParam gp = DesignItemExtension.CreateGraphicParam((DesignItem)toResize);

            var newSize = 
                GraphicAlgorithm.GetNewSize(_originBound.Size, a, gp, _direction);

            var curPosition = PlacementAlignmentExtensions.GetAnchorPoint(_direction);
            // Flips the dragged handle's anchor to the opposite side, e.g. (1, 0.5) becomes (0,
            // 0.5).
            curPosition = new Point(1d - curPosition.X, 1d - curPosition.Y);

            Rect newBound = GraphicAlgorithm.GetNewBound(fixedPoint, curPosition, gp, newSize);

            RectangleOperation.Transform(newBound);
        }


        public void Commit()
        {
             // The preview ends before the real resize is applied.
             RectangleOperation.Finish();
             Commit(_dragVector);
        }

        public void Abort()
        {
            RectangleOperation.Finish();
        }

        private void Commit(Vector delta)
        {
            // A fresh ResizeOperation applies the whole drag from the original direction in one
            // Start, Resize and Commit pass.
            using (ResizeOperation operation = new ResizeOperation((DesignItem)toResize))
            {
                operation.Start(this._direction);
                operation.Resize(delta);
                operation.Commit();
            }
        }



        #endregion
        #region Helper Methods

        private static Point GetPoint(PlacementAlignment alignment, Rect rect, GraphicParam param)
        {
            Point point;
            point = PlacementAlignmentExtensions.GetOppositeAnchorPoint(alignment);

            // Scales the normalized anchor to the rect, e.g. (1, 1) on 100 by 50 gives (100, 50),
            // before rotating and shifting by the top-left.
            var newPoint = new Point(point.X * rect.Width, point.Y * rect.Height);

            var matrix = GraphicAlgorithm.GetRotateMatrix(rect.Size, param);
            matrix.Translate(rect.Left, rect.Top);
            return matrix.Transform(newPoint);
        }

        #endregion

        /// <summary>
        /// Ends the preview without applying a resize.
        /// </summary>
        public void Dispose()
        { Abort(); }
    }
}
