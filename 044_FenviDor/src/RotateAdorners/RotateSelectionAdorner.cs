/*
 * Adds four corner rotate thumbs to a GraphicsBase design item and turns a drag on any of them
 * into a change of its ShapeRotate angle. Started records the rotation origin in root view
 * coordinates, the vector from it to the mouse and the current angle, then opens a change group.
 * Changed turns the mouse's angle around that origin into a new angle on the view and refreshes
 * any resize thumbs. Completed either restores the old angle and aborts, or writes the angle to
 * the design item and commits. The thumbs are disabled while the item is locked and re-arranged
 * when its angle or rotation position changes.
 */
using DesignerAdorners;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Gestures;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RotateAdorners
{
    [ExtensionFor(typeof(GraphicsBase))]
    class RotateSelectionAdorner : SelectionAdornerProvider
    {
        protected AdornerPanel OverlayPanel;
        /// <summary>
        /// Filled by CreateThumbs; the loops over it in ShowThumbs, InvalidateCursors and
        /// UpdateIsEnabledState need it to be set first.
        /// </summary>
        protected RotateThumb[] Thumbs;
        /// <summary>
        /// Vector from center to the mouse at drag start, in root view coordinates; every later
        /// angle is measured against it.
        /// </summary>
        Vector startVector;
        Point center;//矢量图形中点
        /// <summary>
        /// Angle before the drag, used as the base for each new angle and as the value restored on
        /// cancel.
        /// </summary>
        double oldAngle = 0;
        /// <summary>
        /// Open change group between Started and Completed; null means no rotation is in progress.
        /// </summary>
        object changeGroup;

        /// <summary>
        /// Creates a new RotateSelectionAdorner instance.
        /// </summary>
        public RotateSelectionAdorner()
        {
            OverlayPanel = new AdornerPanel();
            OverlayPanel.Order = AdornerOrder.Content;
            this.Adorners.Add(OverlayPanel);
        }

        /// <summary>
        /// Creates the thumbs that are shown in this adorner.
        /// </summary>
        protected virtual void CreateThumbs()
        {
            Thumbs = new RotateThumb[4] {
                                        CreateThumb(PlacementAlignment.TopLeft),
                                        CreateThumb(PlacementAlignment.TopRight),
                                        CreateThumb(PlacementAlignment.BottomLeft),
                                        CreateThumb(PlacementAlignment.BottomRight)
                                    };
        }

        /// <summary>
        /// Called after the provider was initialized.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            ExtendedItem.PropertyChanged += OnPropertyChanged;
            // Thumbs must exist before ShowThumbs and InvalidateCursors iterate over them.
            CreateThumbs();
            ShowThumbs();
            InvalidateCursors();
        }

        /// <summary>
        /// Is called when the provider is removed from the adorner.
        /// </summary>
        protected override void OnRemove()
        {
            ExtendedItem.PropertyChanged -= OnPropertyChanged;
            base.OnRemove();
        }

        /// <summary>
        /// Is called when a property of the extended item was changed.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateIsEnabledState();
            // A moved rotation origin or a new angle changes where the thumbs belong, so the panel
            // arranges them again.
            if (e.PropertyName == ShapeRotate.RotatePositionProperty.Name || e.PropertyName == ShapeRotate.AngleProperty.Name)
                OverlayPanel.InvalidateArrange();
            if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
                InvalidateCursors();
        }

        /// <summary>
        /// Updates the thumb's Visiblity property, unless a resize adorner is attached to the extended item.
        /// </summary>
        void UpdateIsEnabledState()
        {
            // While a ResizeAdornerProvider is attached, thumb visibility is left as it is.
            if (ExtendedItem.Extensions.OfType<ResizeAdornerProvider>().Count() != 0)
                return;
            foreach (var thumb in Thumbs)
            {
                thumb.Visibility = ThumbCanShow(thumb) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        void UpdateThumbsPosition()
        {
            // Either resize extension may be absent; whichever is present is refreshed so its
            // thumbs follow the rotated shape.
            var graphicsBaseResizeThumbExtension = ExtendedItem.Extensions.OfType<GraphicsBaseResizeThumbExtension>().FirstOrDefault();
            if (graphicsBaseResizeThumbExtension != null)
                graphicsBaseResizeThumbExtension.UpdateThumbsPosition();
            var resizeAdornerProvider = ExtendedItem.Extensions.OfType<ResizeAdornerProvider>().FirstOrDefault();
            if (resizeAdornerProvider != null)
                resizeAdornerProvider.InvalidatePanel();
        }

        void InvalidateCursors()
        {
            // Disabled WPF elements receive no mouse input, so a locked item cannot be rotated.
            bool isLocked = ExtendedItem.IsLocked();
            foreach (var thumb in Thumbs)
            {
                thumb.IsEnabled = !isLocked;
            }
        }
        /// <summary>
        /// Creates a rotate thumb for the the correct position.
        /// </summary>
        protected RotateThumb CreateThumb(PlacementAlignment a)
        {
            RotateThumb thumb = new RotateThumb();
            OverlayPanel.Children.Add(thumb);
            thumb.Alignment = a;
            AdornerPanel.SetPlacement(thumb, new RotateThumbLayout.RotateThumbArranger());

            // The listener drives the three drag phases handled below.
            var dragDetection = new DragDetectionListener(thumb);
            dragDetection.Started += new DragDetectionHandler(thumb_Started);
            dragDetection.Changed += new DragDetectionHandler(thumb_Changed);
            dragDetection.Completed += new DragDetectionHandler(thumb_Completed);
            return thumb;
        }
        /// <summary>
        /// Is called when the mouse was initially pressed on the thumb.
        /// </summary>
        void thumb_Started(DragDetectionListener dragDetectionListener)
        {
            var rootView = Context.RootItem.View;
            var view = ExtendedItem.View as FrameworkElement;
            if (view != null)
            {
                // The rotation origin is in the view's own coordinates; translating it to the root
                // view lets it be compared with mouse positions read against the root view.
                var arrangePoint = MatrixFactory.RotationGeometry.GetRotateOrigin(view, new Size(view.ActualWidth, view.ActualHeight));
                oldAngle = ShapeRotate.GetAngle(view);
                center = view.TranslatePoint(arrangePoint, rootView);
            }
            startVector = Mouse.GetPosition(rootView) - center;
            // Every angle set during the drag belongs to one group, so it is committed or aborted
            // as a single change.
            changeGroup = Context.OpenGroup("旋转", new DesignItem[] { ExtendedItem });
        }
        /// <summary>
        /// Is called when the mouse position changes during the rotate operation.
        /// </summary>
        void thumb_Changed(DragDetectionListener dragDetectionListener)
        {
            Vector dv = Mouse.GetPosition(Context.RootItem.View) - center;
            // AngleBetween gives signed degrees in the range -180 to 180, rounded below to whole
            // degrees.
            double angle = Vector.AngleBetween(startVector, dv);
            double newangle = oldAngle + Math.Round(angle);
            // Wraps the result into 0 to 360: oldAngle 350 plus 20 gives 370, then 10; oldAngle 10
            // minus 30 gives -20, then 340.
            if (newangle > 360)
                newangle -= 360;
            if (newangle < 0)
                newangle = 360 + newangle;

            // Only the view is changed while dragging; the design item gets the value in
            // thumb_Completed.
            ShapeRotate.SetAngle(ExtendedItem.View, newangle);
            UpdateThumbsPosition();
        }

        /// <summary>
        /// Is called when the operation is commited or aborted.
        /// </summary>
        void thumb_Completed(DragDetectionListener dragDetectionListener)
        {
            // Returns when no group was opened, so the work below runs once per started drag.
            if (changeGroup == null)
                return;

            if (dragDetectionListener.IsCanceled)
            {
                ((ChangeGroup)changeGroup).Abort();
                // The preview angle was set on the view directly, so it is put back to the angle
                // captured at start.
                ShapeRotate.SetAngle(ExtendedItem.View, oldAngle);
                UpdateThumbsPosition();
            }
            else
            {
                double angle = ShapeRotate.GetAngle(ExtendedItem.View);
                // Copies the final view angle onto the design item inside the group so the commit
                // records it.
                DesignItemExtension.SetAttachedPropertyValue(ExtendedItem, ShapeRotate.AngleProperty, angle);
                ((ChangeGroup)changeGroup).Commit();
            }
            // Marks that no rotation is pending.
            changeGroup = null;
        }

        /// <summary>
        /// Hides all rotate thumbs.
        /// </summary>
        public void HideThumbs()
        {
            // Unlike ShowThumbs, this ignores ThumbCanShow.
            foreach (var thumb in this.Thumbs)
            {
                thumb.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shows all rotate thumbs that may be shown.
        /// </summary>
        public void ShowThumbs()
        {
            foreach (var thumb in this.Thumbs)
            {
                thumb.Visibility = ThumbCanShow(thumb) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Determines whether the given thumb may be shown.
        /// </summary>
        protected virtual bool ThumbCanShow(RotateThumb rotateThumb)
        {
            // Every thumb may be shown by default; overrides can hide individual corners.
            return true;
        }
    }
}
