/*
 * Adds a foreground adorner panel with eight resize thumbs to each designed Canvas. The thumbs are
 * visible only while the design context reports itself editable, and dragging one resizes the
 * current selection. The constructor builds the panel and thumbs. OnInitialized subscribes to
 * selection changes and OnRemove unsubscribes; each change re-checks editability. When a drag
 * starts, one ResizeOperation is created over the selected items. Each drag move forwards its
 * delta to that operation, and completion commits or aborts it, then clears the field so the next
 * drag starts fresh.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Operations.Resize;
using MultipleSelectionAdorners;

namespace ResizeThumbAdorners
{
    [ExtensionFor(typeof(Canvas))]
    internal class CanvasResizeAdornerProvider : PermanentAdornerProvider
    {
        /// <summary>
        /// Stored as object, so every use casts it back to AdornerPanel, Panel or UIElement.
        /// </summary>
        private readonly object _adornerPanel;
        /// <summary>
        /// Holds the CustomResizeThumb array built in the constructor; the show and hide loops cast
        /// it back before use.
        /// </summary>
        private readonly object _resizeThumbs;

        /// <summary>
        /// Non-null only from a drag start until that drag completes.
        /// </summary>
        IResizeOperation _resizeAction;

        public CanvasResizeAdornerProvider()
        {
            AdornerPanel panel = new AdornerPanel();
            panel.Order = AdornerOrder.Foreground;
            _adornerPanel = panel;
            Adorners.Add(_adornerPanel as AdornerPanel);

            // Each alignment is paired with the cursor for its drag direction: corners get
            // diagonal cursors, edges get vertical or horizontal ones.
            _resizeThumbs = new CustomResizeThumb[]{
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

        CustomResizeThumb CreateResizeThumb(PlacementAlignment a, Cursor b)
        {
            var thumb = new CustomResizeThumb
            {
                Cursor = b,
                Alignment = a,
                ResizeType = ResizeType.MultipleSelection
            };

            // The listener's three events drive the drag handlers below, which share _resizeAction
            // between them.
            DragListener dragListener = new DragListener(thumb);
            dragListener.Started += BeginResizeThumbDrag;
            dragListener.Changed += HandleResizeThumbDrag;
            dragListener.Completed += EndResizeThumbDrag;

            // Every thumb gets the same placement type, and each thumb is added to the shared
            // panel.
            AdornerPanel.SetPlacement(thumb, new MultipleSelectionPlacement());

            ((Panel)_adornerPanel).Children.Add(thumb);
            return thumb;
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            Context.Services.Selection.SelectionChanged += SelectionChanged;
            UpdateAdornerVisibility();
        }

        protected override void OnRemove()
        {
            base.OnRemove();

            Context.Services.Selection.SelectionChanged -= SelectionChanged;
        }

        void SelectionChanged(object sender, DesignItemCollectionEventArgs e)
        {
            UpdateAdornerVisibility();
        }

        void UpdateAdornerVisibility()
        {
            // Visibility depends only on this editability check; the selection's contents are not
            // inspected here.
            if (ServiceContainerExtension.GetEditabilityChecker(Context.Services).IsEditable())
            {
                ((UIElement)_adornerPanel).InvalidateArrange();
                ShowResizeThumbs();
            }
            else
            {
                HideResizeThumbs();
            }
        }

        private void HideResizeThumbs()
        {
            CustomResizeThumb[] thumbs = (CustomResizeThumb[])_resizeThumbs;
            for (int i = 0; i < thumbs.Length; i++)
            {
                thumbs[i].Visibility = Visibility.Hidden;
            }
        }

        private void ShowResizeThumbs()
        {
            CustomResizeThumb[] thumbs = (CustomResizeThumb[])_resizeThumbs;
            for (int i = 0; i < thumbs.Length; i++)
            {
                thumbs[i].Visibility = Visibility.Visible;
            }
        }

        private void BeginResizeThumbDrag(DragListener drag)
        {
            // A drag target that is not a ResizeThumb makes the drag fail with ArgumentException.
            ResizeThumb thumb = drag.Target as ResizeThumb;
            if (thumb == null)
                throw new ArgumentException("thumb");

            // An operation still open is reused, so a repeated start does not replace it.
            if (_resizeAction == null)
                _resizeAction = CreateResizeOperation();
            _resizeAction.Start(thumb.Alignment);
        }

        private void HandleResizeThumbDrag(DragListener drag)
        {
            if (_resizeAction != null)
            {
                _resizeAction.Resize(drag.Delta);
            }
        }

        private void EndResizeThumbDrag(DragListener drag)
        {
            if (_resizeAction != null)
            {
                // A cancelled drag undoes the resize; any other completion keeps it.
                if (drag.IsCanceled)
                    _resizeAction.Abort();
                else
                    _resizeAction.Commit();

            }
            // Cleared even when no operation existed, so the next drag builds a new operation from
            // the selection as it is then.
            _resizeAction = null;
        }

        private IResizeOperation CreateResizeOperation()
        {
            // The selected items are captured once, at drag start, and stay fixed for the whole
            // drag.
            return new ResizeOperation(ServiceContainerExtension.GetItemSelectionProvider(Context.Services).GetSelectedItems(), Context);
        }

        /// <summary>
        /// Lets outside code request a new layout pass for the thumbs.
        /// </summary>
        public void InvalidateArrangement()
        {
            ((UIElement)_adornerPanel).InvalidateArrange();
        }
    }
}
