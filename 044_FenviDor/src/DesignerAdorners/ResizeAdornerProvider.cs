/*
 * Adds a foreground panel of small drag handles to a design item, one handle per indexed point of
 * an edit operation that a subclass supplies. Each handle's placement reads its point from that
 * operation and maps it through the item's transform, so every re-arrange of the panel moves the
 * handles with the shape. Dragging a handle starts the operation at that handle's index, feeds it
 * each drag delta, then commits or aborts it. Initialization has to create the operation before
 * the handles, because the handle count comes from its GetIndex.
 */
using System;
using System.Linq;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Controls;
using ICSharpCode.WpfDesign.Adorners;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Gestures;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Extensions;
using System.ComponentModel;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using IndexedPointOperations;
using RotateAdorners;
using SelectionExtensions;
using ShapeSelectionAdorners;
using ResizeThumb = ICSharpCode.WpfDesign.Designer.Controls.ResizeThumb;

namespace DesignerAdorners
{
    /// <summary>
    /// The attribute ties this provider to SelectionExtensionServer, which decides when it is
    /// attached to an item.
    /// </summary>
    [ExtensionServer(typeof(SelectionExtensionServer))]
    abstract class ResizeAdornerProvider : AdornerProvider
    {
        protected AdornerPanel AdornerPanel;
        /// <summary>
        /// Array position equals the index stored in that thumb's placement.
        /// </summary>
        protected CustomResizeThumb[] Thumbs;
        /// <summary>
        /// Shared with every ThumbPlacement through its provider reference; it supplies the point
        /// positions as well as the drag handling.
        /// </summary>
        protected IIndexedResizeOperation EditOperation;

        protected abstract IIndexedResizeOperation CreateEditOperation();

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Must run before CreateThumbs, which sizes the thumb array from GetIndex.
            EditOperation = CreateEditOperation();
            if (EditOperation == null)
                throw new InvalidOperationException("EditStrategy cannot be null.");

            // Hides the handles of other resize, rotate and shape-selection extensions on the same
            // item so they do not overlap these thumbs.
            HideThumbs();

            // Removed again in OnRemove.
            this.ExtendedItem.PropertyChanged += OnDesignItemPropertyChanged;

            CreateThumbs(EditOperation.GetIndex());
            // Needs Thumbs to exist, so it follows CreateThumbs; it disables thumbs of a locked
            // item rather than hiding them.
            HidePanelThumbs();
        }

        protected override void OnRemove()
        {
            this.ExtendedItem.PropertyChanged -= OnDesignItemPropertyChanged;

            base.OnRemove();
        }

        private void CreateThumbs(int thumbsCount)
        {
            AdornerPanel = new AdornerPanel();
            AdornerPanel.Order = AdornerOrder.Foreground;
            this.Adorners.Add(AdornerPanel);

            // A count of zero yields a panel with no thumbs; a negative count throws when the
            // array is allocated.
            Thumbs = new CustomResizeThumb[thumbsCount];
            for (int i = 0; i < thumbsCount; i++)
            {
                CustomResizeThumb t = CreateResizeThumb();
                if (t == null)
                    throw new Exception("CreateThumb不能返回null");

                AppendTrackingInfo(t, i);
                Thumbs[i] = t;
            }
        }

        /// <summary>
        /// Append thumb's tracking info.
        /// </summary>
        private void AppendTrackingInfo(CustomResizeThumb t, int i)
        {
            // The placement carries i, which is how a later drag finds the point to move.
            AdornerPanel.SetPlacement(t, new ThumbPlacement(this, i));
            AdornerPanel.Children.Add(t);

            DragDetectionListener detection = new DragDetectionListener(t);
            detection.Started += OnDragStarted;
            detection.Changed += OnDragChanged;
            detection.Completed += OnDragCompleted;
        }

        /// <summary>
        /// Drag Started;
        /// </summary>
        private void OnDragStarted(DragDetectionListener o)
        {
            ResizeThumb thumb = o.Target as ResizeThumb;
            if (thumb == null)
                throw new ArgumentException("thumb");

            ThumbPlacement placement = AdornerPanel.GetPlacement(thumb) as ThumbPlacement;
            if (placement == null)
                throw new ArgumentException("thumb");

            // The view is put into resize mode for the whole drag. OnDragCompleted sets it
            // back to Normal whether the drag is committed or cancelled.
            if (this.ExtendedItem.View is GraphicsBase)
                (this.ExtendedItem.View as GraphicsBase).DrawingMode = DrawingMode.Resize;

            EditOperation.Start(placement.GetIndex());
        }

        /// <summary>
        /// Drag Changing;
        /// </summary>
        private void OnDragChanged(DragDetectionListener o)
        {
            // InvalidateArrange re-runs each ThumbPlacement.Arrange, so the handles follow the
            // points the operation just moved.
            EditOperation.Resize(o.Delta);
            AdornerPanel.InvalidateArrange();
        }

        /// <summary>
        /// Drag Completed;
        /// </summary>
        private void OnDragCompleted(DragDetectionListener o)
        {
            // The drawing mode is reset before either outcome, so a cancelled drag does not leave
            // the view in resize mode.
            if (this.ExtendedItem.View is GraphicsBase)
                (this.ExtendedItem.View as GraphicsBase).DrawingMode = DrawingMode.Normal;

            if (o.IsCanceled)
                EditOperation.Abort();
            else
            {
                // On success the item's shape layout is synced first and the operation committed
                // after; a cancelled drag only aborts.
                DesignItemExtension.SyncShapeLayout(this.ExtendedItem);
                EditOperation.Commit();
            }
        }

        /// <summary>
        /// Hide thumbs;
        /// </summary>
        protected virtual void HideThumbs()
        {
            foreach (GraphicsBaseResizeThumbExtension ex in this.ExtendedItem.Extensions.OfType<GraphicsBaseResizeThumbExtension>())
                ex.HideResizeThumbs();

            foreach (RotateSelectionAdorner ex in this.ExtendedItem.Extensions.OfType<RotateSelectionAdorner>())
                ex.HideThumbs();

            foreach (ShapeSelectionAdornerProvider ex in this.ExtendedItem.Extensions.OfType<ShapeSelectionAdornerProvider>())
                ex.HideThumb();
        }

        private void HidePanelThumbs()
        {
            // Locked items keep their thumbs visible but disabled, so no drag can begin on them.
            bool locked = DesignTimeProperties.GetIsLocked(this.ExtendedItem.View);

            foreach (var v in Thumbs)
            {
                v.IsEnabled = !locked;
            }
        }

        /// <summary>
        /// Update the thumbs;
        /// </summary>
        public void InvalidatePanel()
        {
            // Guards calls made before OnInitialized has built the panel.
            if (AdornerPanel == null)
                return;

            AdornerPanel.InvalidateArrange();
        }

        /// <summary>
        /// Designitem's change;
        /// </summary>
        protected virtual void OnDesignItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a lock change re-evaluates the enabled state; every property change re-arranges
            // the thumbs.
            if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            {
                HidePanelThumbs();
            }

            InvalidatePanel();
        }

        protected virtual CustomResizeThumb CreateResizeThumb()
        {
            // Subclasses may override this to style thumbs, but a null return makes CreateThumbs
            // throw.
            CustomResizeThumb thumb = new CustomResizeThumb();
            thumb.Cursor = Cursors.Cross;
            thumb.ResizeType = ResizeType.EditSelection;
            return thumb;
        }

        private class ThumbPlacement : AdornerPlacement
        {
            private readonly ResizeAdornerProvider provider;
            private int index;

            public ThumbPlacement(ResizeAdornerProvider provider, int index)
            {
                if (provider == null)
                    throw new ArgumentNullException("editSelection");

                this.provider = provider;
                this.index = index;
            }

            public int GetIndex()
            {
                return index;
            }

            public override void Arrange(AdornerPanel panel, UIElement adorner, Size adornedElementSize)
            {
                Matrix matrix = DesignItemExtension.GetTransformMatrix(panel.AdornedDesignItem);
                // After the item transform, the point is shifted by -4 on both axes so the 8 by 8
                // handle is centred on it; a point mapped to (100, 50) gives the rectangle (96,
                // 46, 8, 8).
                matrix.Translate(-4d, -4d);

                // The point is read fresh on each arrange, so invalidating the arrange is enough
                // to move the handle.
                Point point = provider.EditOperation.GetPoint(GetIndex());
                point = matrix.Transform(point);

                adorner.Arrange(new Rect(point.X, point.Y, 8d, 8d));
            }
        }
    }
}
