/*
 * Shows eight resize handles around a selected GroupCanvas in the designer, taking the place of
 * the generic resize-thumb extensions for that type. Each handle's drag listener drives one
 * IResizeOperation: drag start creates it and starts it with the handle's alignment, every drag
 * change passes the offset to Resize, and drag completion aborts or commits before clearing it.
 * Handles are disabled while the item is locked and carry a flag saying whether the item is the
 * primary selection. Both states are refreshed from event handlers subscribed in OnInitialized and
 * unsubscribed in OnRemove.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using GroupCanvas = FenviDor.GraphicsDesigner.Presentation.Shapes.GroupCanvas;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ICSharpCode.WpfDesign.Designer.Services;
using ResizeOperations;

namespace FenviDor.GraphicsDesigner.Extensions.Resize
{
    /// <summary>
    /// These two attributes make this extension replace both ResizeThumbExtension and
    /// GraphicsBaseResizeThumbExtension for GroupCanvas items.
    /// </summary>
    [ExtensionFor(typeof (GroupCanvas), OverrideExtension = typeof (ResizeThumbExtension))]
    [ExtensionFor(typeof (GroupCanvas), OverrideExtension = typeof (GraphicsBaseResizeThumbExtension))]
    /// <summary>
    /// Extension shows resize-thumbs for the selected element. 
    /// </summary>
    public class GroupGraphicsResizeThumbExtension : SelectionAdornerProvider
    {
        private readonly AdornerPanel _panel;

        private readonly CustomResizeThumb[] _resizeThumbs;

        public const double ThumbWidth = 8;
        public const double ThumbeHeight = 8;

        /// <summary>
        /// Holds the resize in progress from drag start to drag completion, and is null between
        /// drags.
        /// </summary>
        private IResizeOperation _resizeAction;

        public GroupGraphicsResizeThumbExtension()
        {
            // The panel is created before the thumb array because each CreateThumb call adds its
            // thumb to _panel.
            _panel = new AdornerPanel();
            _panel.Order = AdornerOrder.BehindForeground;
            Adorners.Add(_panel);

            // The order of this array is only the order in which thumbs are added to the panel;
            // each thumb's position comes from its alignment.
            _resizeThumbs = new[]
                                {
                                    CreateThumb(PlacementAlignment.TopLeft, Cursors.SizeNWSE),
                                    CreateThumb(PlacementAlignment.Top, Cursors.SizeNS),
                                    CreateThumb(PlacementAlignment.TopRight, Cursors.SizeNESW),
                                    CreateThumb(PlacementAlignment.Left, Cursors.SizeWE),
                                    CreateThumb(PlacementAlignment.Right, Cursors.SizeWE),
                                    CreateThumb(PlacementAlignment.BottomLeft, Cursors.SizeNESW),
                                    CreateThumb(PlacementAlignment.Bottom, Cursors.SizeNS),
                                    CreateThumb(PlacementAlignment.BottomRight, Cursors.SizeNWSE),
                                };
        }

        private CustomResizeThumb CreateThumb(PlacementAlignment a, Cursor c)
        {
            var thumb = new CustomResizeThumb
                        {
                            Width = ThumbWidth,
                            Height = ThumbeHeight,
                            Cursor = c,
                            Alignment = a,
                            ResizeType = ResizeType.GroupSelection
                        };
            // Thumbs must be in the panel both to be displayed and to be found by
            // OnPrimarySelectionChanged, which walks _panel.Children.
            _panel.Children.Add(thumb);

            // The listener turns mouse drags on the thumb into Started, Changed and Completed
            // events, which feed the shared _resizeAction.
            var dragListener = new DragListener(thumb);

            dragListener.Started += OnResizeThumbDragStarted;
            dragListener.Changed += OnResizeThumbDragDelta;
            dragListener.Completed += OnResizeThumbDragCompleted;

            thumb.SetValue(AdornerPanel.PlacementProperty, ThumbPlacement(a));
            return thumb;
        }

        /// <summary>
        /// Shifts a thumb by 4, half of ThumbWidth, positively for Left or Top and negatively for
        /// Right or Bottom; centred axes get no offset. For example, BottomRight gives XOffset -4
        /// and YOffset -4, while Top gives only YOffset 4.
        /// </summary>
        private static RelativePlacement ThumbPlacement(PlacementAlignment a)
        {
            var placement = new RelativePlacement(a.Horizontal, a.Vertical);
            if (a.Horizontal == HorizontalAlignment.Left)
            {
                placement.XOffset = 4;
            }
            else if (a.Horizontal == HorizontalAlignment.Right)
            {
                placement.XOffset = -4;
            }
            if (a.Vertical == VerticalAlignment.Top)
            {
                placement.YOffset = 4;
            }
            else if (a.Vertical == VerticalAlignment.Bottom)
            {
                placement.YOffset = -4;
            }
            return placement;
        }

        private void OnResizeThumbDragStarted(DragListener d)
        {
            if (_resizeAction == null)
            {
                _resizeAction = CreateResizeOperation();
            }
            var thumb = d.Target as CustomResizeThumb;
            // The alignment of the dragged thumb tells the operation which edge or corner is being
            // moved.
            _resizeAction.Start(thumb.Alignment);
        }

        private void OnResizeThumbDragDelta(DragListener d)
        {
            if (_resizeAction != null)
            {
                // Change events that arrive while no operation exists are ignored.
                _resizeAction.Resize(d.Delta);
            }
        }

        private void OnResizeThumbDragCompleted(DragListener d)
        {
            if (_resizeAction != null)
            {
                if (d.IsCanceled)
                {
                    _resizeAction.Abort();
                }
                else
                {
                    _resizeAction.Commit();
                }
            }
            // Cleared whether the drag was committed, aborted or had no operation, so the next
            // drag start builds a new operation.
            _resizeAction = null;
        }

        private IResizeOperation CreateResizeOperation()
        {
            return new ResizeOperation2(ExtendedItem);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            ExtendedItem.PropertyChanged += OnPropertyChanged;
            Services.Selection.PrimarySelectionChanged += OnPrimarySelectionChanged;
            // Called once with null arguments so the thumbs get the correct primary-selection flag
            // straight away; the handler does not use its arguments.
            OnPrimarySelectionChanged(null, null);
            // Sets the thumbs' enabled state from the item's current lock state.
            Initialize();
        }

        protected override void OnRemove()
        {
            // Removes the handlers added in OnInitialized so the removed extension no longer
            // reacts to the item or the selection service.
            ExtendedItem.PropertyChanged -= OnPropertyChanged;
            Services.Selection.PrimarySelectionChanged -= OnPrimarySelectionChanged;
            base.OnRemove();
        }

        public void HideResizeThumbs()
        {
            foreach (CustomResizeThumb t in _resizeThumbs)
            {
                t.Visibility = Visibility.Hidden;
            }
        }

        public void ShowResizeThumbs()
        {
            for (var i = 0; i < _resizeThumbs.Length; i++)
            {
                _resizeThumbs[i].Visibility = Visibility.Visible;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the lock property re-runs Initialize; other property changes leave
            // the thumbs as they are.
            if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            {
                Initialize();
            }
        }

        private void OnPrimarySelectionChanged(object sender, EventArgs e)
        {
            bool isPrimarySelection = Services.Selection.PrimarySelection == ExtendedItem;
            // Only CustomResizeThumb children of the panel receive the flag.
            foreach (var resizeThumb in _panel.Children.OfType<CustomResizeThumb>())
            {
                resizeThumb.IsPrimarySelection = isPrimarySelection;
            }
        }

        private void Initialize()
        {
            // A locked item keeps its thumbs disabled, so no drag can start a resize.
            bool isLocked = ExtendedItem.IsLocked(false);
            for (var i = 0; i < _resizeThumbs.Length; i++)
            {
                _resizeThumbs[i].IsEnabled = !isLocked;
            }
        }
    }
}
