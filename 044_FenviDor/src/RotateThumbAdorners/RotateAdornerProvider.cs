/*
 * Adds four corner rotation thumbs to the selection adorners of GraphicsBase items and turns mouse
 * drags on those thumbs into changes of the item's rotation angle. The constructor creates the
 * content adorner panel, and OnInitialized then fills it with thumbs, so the thumb array can be
 * used only after initialization. A drag records the start angle, rotation center and start
 * vector, and opens an undo group. Each move sets the view's angle live, and completion either
 * aborts and restores the start angle or writes the angle to the design item and commits. Property
 * changes refresh thumb visibility, re-arrange the panel and enable or disable the thumbs by lock
 * state.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Gestures;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using MatrixHelpers;
using RotateThumbLayout;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RotateThumbAdorners
{
    [ExtensionFor(typeof(GraphicsBase))]
    class RotateAdornerProvider : SelectionAdornerProvider
    {
        protected object ContentPanel;
        /// <summary>
        /// Holds a RotateThumb[] once CreateThumbs has run and stays null before that; every method
        /// that touches the thumbs casts it to that array type.
        /// </summary>
        protected object Thumbs;
        private Vector _startVector;
        private Point _centerPoint;
        private double _startAngle;
        /// <summary>
        /// Holds the ChangeGroup opened when a drag starts and is reset to null when the drag
        /// completes.
        /// </summary>
        private object _changeGroup;

        public RotateAdornerProvider()
        {
            ContentPanel = new AdornerPanel
            {
                Order = AdornerOrder.Content,
            };
            Adorners.Add((AdornerPanel)ContentPanel);
        }

        /// <summary>
        /// An override must still store a RotateThumb[] in Thumbs, because the refresh, hide and
        /// lock methods cast it to that type.
        /// </summary>
        protected virtual void CreateThumbs()
        {
            Thumbs = new RotateThumb[] 
            {
                CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.TopLeft),
                CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.TopRight),
                CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.BottomLeft),
                CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.BottomRight),
            };
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            ExtendedItem.PropertyChanged += OnPropertyChanged;

            // The thumbs must exist before the two refresh calls that follow, since both cast
            // Thumbs.
            CreateThumbs();
            RefreshThumbVisibility();
            RefreshDragEnabled();
        }

        protected override void OnRemove()
        {
            ExtendedItem.PropertyChanged -= OnPropertyChanged;

            base.OnRemove();
        }

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshVisibilities();

            // A new angle or rotate position moves the thumbs, so the panel is arranged again to
            // place them.
            if (e.PropertyName == ShapeRotate.RotatePositionProperty.Name || e.PropertyName == ShapeRotate.AngleProperty.Name)
            {
                ((FrameworkElement)ContentPanel).InvalidateArrange();
            }

            if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            {
                RefreshDragEnabled();
            }
        }

        private void RefreshVisibilities()
        {
            // When any ExtensionItem extension is attached, thumb visibility is left as it is.
            if (ExtendedItem.Extensions.OfType<ExtensionItem>().Count() != 0)
                return;

            foreach (RotateThumb a in (RotateThumb[])Thumbs)
                a.Visibility = ThumbCanShow(a) ? Visibility.Visible : Visibility.Hidden;
        }

        private void RefreshGraphicsBaseResizeThumbExtension()
        {
            // Keeps the resize thumbs and any extension item in step with the new angle; this runs
            // on every drag step and again when a drag is canceled.
            GraphicsBaseResizeThumbExtension extension = ExtendedItem.Extensions.OfType<GraphicsBaseResizeThumbExtension>().FirstOrDefault();

            if (null != extension)
            {
                extension.UpdateThumbsPosition();
            }

            ExtensionItem item = ExtendedItem.Extensions.OfType<ExtensionItem>().FirstOrDefault();

            if (null != item)
            {
                item.RefreshItem();
            }
        }

        private void RefreshDragEnabled()
        {
            bool isLocked = ExtendedItem.IsLocked(false);

            RotateThumb[] rotateThumbs = (RotateThumb[])Thumbs;
            for (int i = 0; i < rotateThumbs.Length; i++)
            {
                rotateThumbs[i].IsEnabled = !isLocked;
            }
        }

        protected RotateThumb CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment a)
        {
            RotateThumb rotateThumb = new RotateThumb
            {
                Alignment = a
            };

            AdornerPanel.SetPlacement(rotateThumb, new RotateThumbArranger());

            ((Panel)ContentPanel).Children.Add(rotateThumb);

            DragDetectionListener ddd = new DragDetectionListener(rotateThumb);
            ddd.Started += OnRotateStarted;
            ddd.Changed += OnRotateChanged;
            ddd.Completed += OnRotateCompleted;

            return rotateThumb;
        }

        private void OnRotateStarted(DragDetectionListener drag)
        {
            UIElement adornerLayer = (UIElement)ExtendedItem.Context.RootItem.View;

            FrameworkElement fe = ExtendedItem.View as FrameworkElement;

            if (null != fe)
            {
                // The rotation point is found in the element's own coordinates and then moved into
                // the root view's coordinates, so it can be compared with mouse positions taken
                // there.
                Point p = RotationHelper.GetRotatePointInSize(fe, new Size(fe.ActualWidth, fe.ActualHeight));

                // If the view is not a FrameworkElement, the start angle and center point keep
                // their values from the previous drag.
                _startAngle = ShapeRotate.GetAngle(fe);

                _centerPoint = fe.TranslatePoint(p, adornerLayer);
            }

            _startVector = Point.Subtract(Mouse.GetPosition(adornerLayer), _centerPoint);

            // 创建 -- 撤消/重做
            _changeGroup = ExtendedItem.Context.OpenGroup("旋转", new DesignItem[] { ExtendedItem });
        }

        private void OnRotateChanged(DragDetectionListener drag)
        {
            UIElement adornerLayer = (UIElement)ExtendedItem.Context.RootItem.View;

            Vector v = Point.Subtract(Mouse.GetPosition(adornerLayer), _centerPoint);

            // AngleBetween gives signed degrees between -180 and 180. With a start angle of 350
            // and a turn of 20.4, rounding gives 370, which becomes 10. With 10 and -30 the sum is
            // -20, which becomes 340. Exactly 360 is left unchanged.
            double a = Vector.AngleBetween(_startVector, v);

            a = _startAngle + Math.Round(a);

            if (a < 0)
            {
                a = a + 360;
            }
            else
            {
                if (a > 360)
                {
                    a = a - 360;
                }
            }

            // Only the view is changed during the drag; the design item receives the angle when
            // the drag completes.
            ShapeRotate.SetAngle(ExtendedItem.View, a);

            RefreshGraphicsBaseResizeThumbExtension();
        }

        private void OnRotateCompleted(DragDetectionListener drag)
        {
            // A null group means no drag was started, so there is nothing to abort or commit.
            if (null != _changeGroup)
            {
                // Cancelling aborts the group and puts the view back to the angle from before the drag.
                if (drag.IsCanceled)
                {
                    ((ChangeGroup)_changeGroup).Abort();
                    ShapeRotate.SetAngle(ExtendedItem.View, _startAngle);
                    RefreshGraphicsBaseResizeThumbExtension();
                }
                else
                {
                    // Copies the view's final angle into the design item while the group is still
                    // open, so the commit records it as one undoable step.
                    DesignItemExtension.SetAttachedPropertyValue(ExtendedItem, ShapeRotate.AngleProperty, ShapeRotate.GetAngle(ExtendedItem.View));

                    ((ChangeGroup)_changeGroup).Commit();
                }

                _changeGroup = null;
            }
        }

        /// <summary>
        /// Hides every thumb without consulting ThumbCanShow; a later visibility refresh can show
        /// them again.
        /// </summary>
        public void HideThumbs()
        {
            RotateThumb[] rotateThumbs = (RotateThumb[])Thumbs;
            for (int i = 0; i < rotateThumbs.Length; i++)
                rotateThumbs[i].Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 显示所有 thumb
        /// </summary>
        public void RefreshThumbVisibility()
        {
            RotateThumb[] rotateThumbs = (RotateThumb[])Thumbs;
            for (int i = 0; i < rotateThumbs.Length; i++)
                rotateThumbs[i].Visibility = ThumbCanShow(rotateThumbs[i]) ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// The base rule shows every thumb; subclasses can hide chosen thumbs by overriding this.
        /// </summary>
        protected virtual bool ThumbCanShow(RotateThumb rotateThumb)
        {
            return true;
        }
    }
}
