/*
 * Places eight resize thumbs over a canvas's adorner layer and turns drags on them into a resize
 * operation. The constructor builds the panel and thumbs. OnInitialized subscribes to selection
 * changes so that each change re-evaluates thumb visibility, and OnRemove unsubscribes. A drag
 * creates one IResizeOperation over the unlocked selected items, passes it each delta, then
 * commits or aborts it and clears the field so the next drag starts fresh.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Controls;
using Designer.Selection;

namespace Resizing
{
    /// <summary>
    /// Shows resize thumbs around the selected elements of a Canvas.
    /// </summary>
    [ExtensionFor(typeof(Canvas))]
    internal class CanvasResizeAdornerProvider : PermanentAdornerProvider
    {
        readonly AdornerPanel adornerPanel;

        public CanvasResizeAdornerProvider()
        {
            // The panel must exist before the thumbs are built, because CreateResizeThumb adds
            // each thumb to it.
            adornerPanel = new AdornerPanel();
            adornerPanel.Order = AdornerOrder.Foreground;
            this.Adorners.Add(adornerPanel);

            this.resizeThumbs = new CustomResizeThumb[] {
                CreateResizeThumb(PlacementAlignment.TopLeft, Cursors.SizeNWSE),
                CreateResizeThumb(PlacementAlignment.Top, Cursors.SizeNS),
                CreateResizeThumb(PlacementAlignment.TopRight, Cursors.SizeNESW),
                CreateResizeThumb(PlacementAlignment.Left, Cursors.SizeWE),
                CreateResizeThumb(PlacementAlignment.Right, Cursors.SizeWE),
                CreateResizeThumb(PlacementAlignment.BottomLeft, Cursors.SizeNESW),
                CreateResizeThumb(PlacementAlignment.Bottom, Cursors.SizeNS),
                CreateResizeThumb(PlacementAlignment.BottomRight, Cursors.SizeNWSE)
            };
        }

        /// <summary>
        /// Each thumb fills the whole panel through FillPlacement. Its Alignment is later passed to
        /// Start, so the operation knows which of the eight handles was dragged.
        /// </summary>
        CustomResizeThumb CreateResizeThumb(PlacementAlignment a, Cursor c)
        {
            CustomResizeThumb thumb = new CustomResizeThumb();
            thumb.Cursor = c;
            thumb.Alignment = a;
            thumb.ResizeType = ResizeType.MultipleSelection;

            AdornerPanel.SetPlacement(thumb, new FillPlacement());
            adornerPanel.Children.Add(thumb);
            // The listener's three events map one drag to the start, each move and the finish of a
            // single operation.
            DragListener listener = new DragListener(thumb);
            listener.Started += ResizeStarted;
            listener.Changed += ResizeChanged;
            listener.Completed += ResizeCompleted;
            return thumb;
        }

        /// <summary>
        /// Initializes the extension.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            Context.Services.Selection.SelectionChanged += new EventHandler<DesignItemCollectionEventArgs>(Selection_SelectionChanged);
            // Runs once here so that thumb visibility matches the selection already present when
            // the extension attaches.
            CreateOrRemoveAdorners();
        }

        protected override void OnRemove()
        {
            base.OnRemove();
            // Removing a newly built delegate still detaches the handler, because delegates are
            // compared by target and method.
            Context.Services.Selection.SelectionChanged -= new EventHandler<DesignItemCollectionEventArgs>(Selection_SelectionChanged);
        }

        void Selection_SelectionChanged(object sender, DesignItemCollectionEventArgs e)
        {
            CreateOrRemoveAdorners();
        }

        void CreateOrRemoveAdorners()
        {
            // Thumbs are shown only when CpTy7D11JK on the ISelectionStatus service returns true.
            // Arrange is invalidated first so the thumbs are placed for the current selection.
            if (((ISelectionStatus)ServiceContainerExtension.Nfu7ygEKBT(Context.Services)).CpTy7D11JK())
            {
                adornerPanel.InvalidateArrange();
                ShowResizeThumbs();
            }
            else
            {
                HideResizeThumbs();
            }
        }

        private void HideResizeThumbs()
        {
            for (int i = 0; i < resizeThumbs.Length; i++)
            {
                // Hidden keeps each thumb in the panel, so showing it again needs no re-creation.
                resizeThumbs[i].Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void ShowResizeThumbs()
        {
            for (int i = 0; i < resizeThumbs.Length; i++)
            {
                resizeThumbs[i].Visibility = System.Windows.Visibility.Visible;
            }
        }

        #region Resize + Move

        CustomResizeThumb[] resizeThumbs;
        /// <summary>
        /// Non-null only between a drag's Started and Completed events.
        /// </summary>
        IResizeOperation resizeOperation;

        void ResizeStarted(DragListener e)
        {
            var thumb = e.Target as ResizeThumb;
            if (thumb == null)
                throw new ArgumentException("thumb");

            // If Started fires again before Completed, the existing operation is reused instead of
            // being replaced.
            if (resizeOperation == null)
                resizeOperation = CreateResizeOperation();
            resizeOperation.Start(thumb.Alignment);
        }

        void ResizeChanged(DragListener e)
        {
            // Deltas that arrive with no started operation are ignored.
            if (resizeOperation != null)
                resizeOperation.Resize(e.Delta);
        }

        void ResizeCompleted(DragListener e)
        {
            if (resizeOperation != null)
            {
                if (e.IsCanceled)
                    resizeOperation.Abort();
                else
                    resizeOperation.Commit();

                // Clearing the field makes the next drag build a new operation from the selection
                // at that time.
                resizeOperation = null;
            }
        }
        #endregion

        private IResizeOperation CreateResizeOperation()
        {
            // Only unlocked selected items are handed to the operation, so locked items in the
            // selection are not resized.
            return new ResizeOperation(((SelectionHelper)ServiceContainerExtension.Lmt75yyukK(Context.Services)).GetUnlockedSelectedItems(), Context);
        }

        /// <summary>
        /// Public hook that re-places the thumbs without waiting for a selection change.
        /// </summary>
        public void InvalidateLayout()
        {
            adornerPanel.InvalidateArrange();
        }
    }
}
