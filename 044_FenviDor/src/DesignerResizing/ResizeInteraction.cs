/*
 * Drives an interactive resize of a design item. Start records the item's bounds and the rotated
 * point opposite the dragged handle, then prepares a rectangle gesture taken from the item's
 * services. Each Resize derives new bounds from those original bounds and the drag delta, shows
 * them through the gesture and keeps the delta. Commit calls CommitChanges on the gesture and then
 * replays the last delta through a ResizeOperation. Abort and Dispose only call CommitChanges.
 * Start must run before Resize, which relies on the bounds and fixed point it stores.
 */
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using System;
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using AlignmentLayout;
using ElementGeometry;
using PlacementHelpers;
using RectangleGestures;

namespace DesignerResizing
{
    internal class ResizeInteraction : IResizeOperation, IDisposable
    {
        private readonly DesignItem itemToResize;

        private PlacementAlignment currentAlignment;

        private Rect originalBounds;

        /// <summary>
        /// Stays the zero vector if Resize is never called, so Commit would then replay a zero
        /// delta.
        /// </summary>
        private Vector lastDelta;

        /// <summary>
        /// Absolute position, with rotation applied, that each Resize keeps in place.
        /// </summary>
        private Point fixedPoint;

        /// <summary>
        /// The gesture is looked up from the service container on every call rather than cached.
        /// </summary>
        private IRectangleGesture GetRectangleGesture()
        {
            return
                ServiceContainerExtension.GetPropertyService(itemToResize.Services);
        }

        public ResizeInteraction(DesignItem itemToResize)
        {
            if (itemToResize == null)
            {
                throw new ArgumentNullException("itemToResize");
            }

            this.itemToResize = itemToResize;
        }

        public void Start(PlacementAlignment alignment)
        {
            currentAlignment = alignment;
            FrameworkElement view = itemToResize.View as FrameworkElement;
            originalBounds = ElementExtensions.GetBounds(view);
            GraphicParam graphicParam = DesignItemExtension.CreateGraphicParam(itemToResize);

            fixedPoint = ComputeFixedPoint(currentAlignment,
                originalBounds,
                graphicParam);

            // A RectanglePlacement gesture is placed with the item's rotation; any other gesture
            // just starts from the unrotated bounds.
            RectanglePlacement placement = (object) GetRectangleGesture() as RectanglePlacement;
            if (placement == null)
            {
                GetRectangleGesture()
                    .Start(originalBounds);
                return;
            }

            placement.PlaceRotatedRectangle(originalBounds,
                graphicParam);
        }

        public void Resize(Vector delta)
        {
            lastDelta = delta;
            GraphicParam graphicParam = DesignItemExtension.CreateGraphicParam(itemToResize);
            Size newSize = GraphicAlgorithm.GetNewSize(originalBounds.Size,
                delta,
                graphicParam,
                currentAlignment);
            // Mirroring the handle's relative point gives the same relative corner that
            // ComputeFixedPoint used, so (1, 0) becomes (0, 1).
            Point relativeFixedPoint = PlacementAlignmentExtensions.GetAlignmentPoint(currentAlignment);
            relativeFixedPoint = new Point(1.0 - relativeFixedPoint.X,
                1.0 - relativeFixedPoint.Y);
            Rect newBounds = GraphicAlgorithm.GetNewBound(fixedPoint,
                relativeFixedPoint,
                graphicParam,
                newSize);
            GetRectangleGesture()
                .ResizeBounds(newBounds);
        }

        public void Commit()
        {
            GetRectangleGesture()
                .CommitChanges();
            // The gesture only previews the change; the item itself changes when a fresh
            // ResizeOperation replays the stored alignment and delta.
            ApplyResize(lastDelta);
        }

        public void Abort()
        {
            GetRectangleGesture()
                .CommitChanges();
        }

        private void ApplyResize(Vector delta)
        {
            ResizeOperation operation = new ResizeOperation(itemToResize);
            try
            {
                operation.Start(currentAlignment);
                operation.Resize(delta);
                operation.Commit();
            }
            finally
            {
                if (operation != null)
                {
                    operation.Dispose();
                }
            }
        }

        private static Point ComputeFixedPoint(PlacementAlignment alignment,
            Rect bounds,
            GraphicParam graphicParam)
        {
            // Example: bounds at (10, 20) sized 100 by 50 with a relative point of (1, 1) give a
            // local point of (100, 50). The matrix rotates it, and the translation then moves it
            // to (110, 70) when the rotation matrix is identity.
            Point relativePoint = PlacementAlignmentExtensions.GetOppositeAlignmentPoint(alignment);
            Point point = new Point(relativePoint.X*bounds.Width,
                relativePoint.Y*bounds.Height);
            Matrix m = GraphicAlgorithm.GetRotateMatrix(bounds.Size,
                graphicParam);
            m.Translate(bounds.Left,
                bounds.Top);
            return m.Transform(point);
        }

        public void Dispose()
        {
            Abort();
        }
    }
}
