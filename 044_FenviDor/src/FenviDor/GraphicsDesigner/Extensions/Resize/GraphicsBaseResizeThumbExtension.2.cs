/*
 * Adds eight resize handles to a selected FrameworkElement in the WPF designer, in place of
 * ResizeThumbExtension, and turns drags on them into an IResizeOperation. Each thumb sits on one
 * AdornerPanel, and a DragDetectionListener routes its start, change and completion to three
 * handlers. The start handler aborts in-place editing, shows the size display, starts the
 * serialization service and starts the operation with the thumb's alignment. Each change divides
 * the delta by the current zoom and lets a subclass hook adjust it before resizing. Completion
 * either aborts or commits, while property and selection events keep the thumbs' layout,
 * visibility, enabled state, cursor and primary flag current.
 */
namespace FenviDor.GraphicsDesigner.Extensions.Resize
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DesignerAdorners;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Adorners;
    using FenviDor.GraphicsDesigner.Controls;
    using ICSharpCode.WpfDesign.Designer.Controls;
    using FenviDor.GraphicsDesigner.Gestures;
    using ICSharpCode.WpfDesign.Designer.Extensions;
    using ICSharpCode.WpfDesign.Extensions;
    using FenviDor.GraphicsDesigner.Operations.Resize;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Extensions.Zoom;
    using ThumbArrangement;

    /// <summary>
    /// Description of ResizeThumbExtension.
    /// </summary>
    [ExtensionFor(typeof(FrameworkElement), OverrideExtension = typeof(ResizeThumbExtension))]
    public class GraphicsBaseResizeThumbExtension : SelectionAdornerProvider
    {
        #region 成员变量
        /// <summary>
        /// 是否是同步的位置改变
        /// 在使用4个点控制移动时，如果不是同步改变位置，会出现移动到对角线的位置
        /// 而不是沿直线移动
        /// </summary>
        private readonly bool synchronousPosition;

        /// <summary>
        /// 是否在拖拽完成时候提交属性改变
        /// </summary>
        private readonly bool commitProperties;

        /// <summary>
        /// Holds every thumb; OnPrimarySelectionChanged casts each child to CustomResizeThumb, so
        /// anything else added here would make that loop throw.
        /// </summary>
        protected AdornerPanel AdornerPanel;

        /// <summary>
        /// Filled by CreateThumbs during OnInitialized and null before it, so the update methods
        /// that loop over it must not run earlier.
        /// </summary>
        protected CustomResizeThumb[] ResizeThumbs;

        /// <summary>
        /// One-element array because GetPlacementBehavior and CanPlace take item arrays; it is
        /// allocated in the constructor but its slot is only set in OnInitialized.
        /// </summary>
        protected readonly DesignItem[] ExtendedItemArray;

        /// <summary>
        /// May be null, in which case UpdateThumbsVisible hides every thumb.
        /// </summary>
        protected IPlacementBehavior ResizeBehavior;

        /// <summary>
        /// Created on the first drag start and then reused for every later drag of this extension.
        /// </summary>
        private IResizeOperation operation;
        #endregion

        public const double ThumbWidth = 8.0;

        public const double ThumbeHeight = 8.0;

        /// <summary>
        /// Defaults to non-synchronous positioning with commitProperties true, so layout is synced
        /// once when a drag completes.
        /// </summary>
        public GraphicsBaseResizeThumbExtension()
            : this(false)
        {
        }

        /// <summary>
        /// Only the panel is built here; the thumbs are created in OnInitialized, once ExtendedItem
        /// is available.
        /// </summary>
        public GraphicsBaseResizeThumbExtension(bool synchronousPosition, bool commitProperties = true)
        {
            this.commitProperties = commitProperties;
            this.synchronousPosition = synchronousPosition;
            this.ExtendedItemArray = new DesignItem[1];
            this.AdornerPanel = new AdornerPanel();
            this.AdornerPanel.Order = AdornerOrder.BehindForeground;
            Adorners.Add(this.AdornerPanel);
        }

        /// <summary>
        /// Order matters: thumbs must exist before the visibility, cursor and enabled updates loop
        /// over them, and ExtendedItemArray must be filled before GetPlacementBehavior reads it.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            this.CreateThumbs();
            this.ExtendedItemArray[0] = (DesignItem)this.ExtendedItem;
            this.ExtendedItem.PropertyChanged += this.OnPropertyChanged;
            this.Services.Selection.PrimarySelectionChanged += this.OnPrimarySelectionChanged;
            this.ResizeBehavior = PlacementOperation.GetPlacementBehavior(this.ExtendedItemArray);
            this.UpdateThumbsVisible();
            // Called with null arguments to set the initial IsPrimarySelection flag without a real
            // selection event.
            this.OnPrimarySelectionChanged(null, null);
            this.UpdateThumbsEnabled();
        }

        /// <summary>
        /// 创建拖拽属性
        /// </summary>
        protected virtual void CreateThumbs()
        {
            // Four corners, the top and bottom edges and the left and right edges; each thumb
            // keeps its alignment, which later picks its cursor and tells the operation which side
            // moves.
            this.ResizeThumbs = new[] 
            {
                this.CreateThumb(PlacementAlignment.TopLeft),
                this.CreateThumb(PlacementAlignment.Top),
                this.CreateThumb(PlacementAlignment.TopRight),
                this.CreateThumb(PlacementAlignment.Left),
                this.CreateThumb(PlacementAlignment.Right),
                this.CreateThumb(PlacementAlignment.BottomLeft),
                this.CreateThumb(PlacementAlignment.Bottom),
                this.CreateThumb(PlacementAlignment.BottomRight)
            };
            // At this point only ThumbCanShow decides visibility; UpdateThumbsVisible, called
            // later in OnInitialized, also applies the placement behavior.
            this.ShowResizeThumbs();

            this.UpdateThumbsCursor();
        }

        /// <summary>
        /// 创建一个新的拖拽属性
        /// </summary>
        /// <param name="alignment">位置类型</param>
        protected CustomResizeThumb CreateThumb(PlacementAlignment alignment)
        {
            // Each thumb gets its own placement object from GetThumbPlacement and its own listener
            // wired to the three drag handlers.
            CustomResizeThumb thumb = new CustomResizeThumb 
            {
                Alignment = alignment
            };
            AdornerPanel.SetPlacement(thumb, this.GetThumbPlacement());
            this.AdornerPanel.Children.Add(thumb);

            var listener = new DragDetectionListener(thumb);
            listener.Started += this.CustomResizeThumbDragKotei;
            listener.Changed += this.CustomResizeThumbDragHenkou;
            listener.Completed += this.CustomResizeThumbDragKanryou;
            return thumb;
        }

        /// <summary>
        /// 根据图形的旋转角度更新拖拽点的光标
        /// </summary>
        private void UpdateThumbsCursor()
        {
            // The cursor angle is the shape's rotation plus a base angle for the thumb's
            // direction: 0 for left and right, 45 and 135 for the diagonals, 90 for top and
            // bottom. At a rotation of 30, the left thumb gets 30 (SizeNWSE) and the top thumb 120
            // (SizeNESW).
            double angle = Presentation.Media.ShapeRotate.GetAngle(((DesignItem)this.ExtendedItem).View);

            foreach (var thumb in this.ResizeThumbs)
            {
                if (thumb.Alignment == PlacementAlignment.TopLeft || thumb.Alignment == PlacementAlignment.BottomRight)
                {
                    this.SetResizeCursor(thumb, angle + 45);
                }
                else if (thumb.Alignment == PlacementAlignment.Top || thumb.Alignment == PlacementAlignment.Bottom)
                {
                    this.SetResizeCursor(thumb, angle + 90);
                }
                else if (thumb.Alignment == PlacementAlignment.TopRight || thumb.Alignment == PlacementAlignment.BottomLeft)
                {
                    this.SetResizeCursor(thumb, angle + 135);
                }
                else if (thumb.Alignment == PlacementAlignment.Left || thumb.Alignment == PlacementAlignment.Right)
                {
                    this.SetResizeCursor(thumb, angle);
                }
            }
        }

        /// <summary>
        /// 根据角度生成光标指针
        /// </summary>
        /// <param name="thumb">拖拽点</param>
        /// <param name="angle">角度</param>
        private void SetResizeCursor(CustomResizeThumb thumb, double angle)
        {
            // Adding 360 until the angle is non-negative keeps the following % from giving a
            // negative result, since C# % keeps the sign of the dividend.
            while (angle < 0)
            {
                angle += 360;
            }

            // Folding to [0, 180) is possible because opposite directions share a two-headed
            // cursor; for example -60 becomes 300 and then 120.
            angle = angle % 180;

            // Each 45-degree sector is centred on a cursor direction; angles of 157.5 or more are
            // close to 180 and fall back to SizeWE.
            if (angle < 22.5)
            {
                thumb.Cursor = Cursors.SizeWE;
                return;
            }

            else if (angle < 67.5)
            {
                thumb.Cursor = Cursors.SizeNWSE;
                return;
            }

            else if (angle < 112.5)
            {
                thumb.Cursor = Cursors.SizeNS;
                return;
            }

            else if (angle < 157.5)
            {
                thumb.Cursor = Cursors.SizeNESW;
                return;
            }

            else
            {
                thumb.Cursor = Cursors.SizeWE;
                return;
            }
        }

        /// <summary>
        /// 包含该点的拖拽事件
        /// </summary>
        /// <param name="listener">拖拽操作的监听器</param>
        private void CustomResizeThumbDragKotei(DragDetectionListener listener)
        {
            // Every in-place editor on the item is aborted so that an open edit does not continue
            // while the shape is being resized.
            foreach (var extension in this.ExtendedItem.Extensions)
            {
                var editor = extension as InPlaceEditorExtension;
                if (editor != null)
                {
                    editor.AbortEdit();
                }
            }

            this.RefreshSizeDisplayExtension();
            // Paired with the Stop call in CustomResizeThumbDragKanryou.
            ServiceContainerExtension.GetSerializationService(this.Context.Services).Start();

            if (this.operation == null)
            {
                this.operation = this.CreateResizeOperation();
            }

            var thumb = listener.Target as CustomResizeThumb;

            // The view stays in Move mode for the whole drag and is set back to Normal at
            // completion.
            var g = this.ExtendedItem.View as GraphicsBase;
            if (g != null)
            {
                g.DrawingMode = DrawingMode.Move;
            }

            this.operation.Start(thumb.Alignment);
        }

        /// <summary>
        /// 控制该图形的大小变化
        /// </summary>
        /// <param name="listener">拖拽操作的监听器</param>
        private void CustomResizeThumbDragHenkou(DragDetectionListener listener)
        {
            // The listener's delta is in zoomed screen units, so dividing by the zoom gives
            // unscaled design units; at zoom 2 a 10-pixel drag becomes 5.
            double zoom = ZoomSettingInfo.Instance.CurrentZoom;

            Vector vector = new Vector(listener.Delta.X / zoom, listener.Delta.Y / zoom);

            // Subclasses can change the vector in place, for example to constrain it, before the
            // operation sees it; the base hook does nothing.
            this.ProcessingDragVector(ref vector, listener);

            this.operation.Resize(vector);

            // With synchronous positioning the layout is synced on every change; otherwise it is
            // synced once in CustomResizeThumbDragKanryou. Both need commitProperties.
            if (this.commitProperties && this.synchronousPosition)
            {
                DesignItemExtension.SyncShapeLayout(this.ExtendedItem);
            }
        }

        /// <summary>
        /// 图形大小拖拽完成
        /// </summary>
        /// <param name="listener">拖拽操作的监听器</param>
        private void CustomResizeThumbDragKanryou(DragDetectionListener listener)
        {
            var g = this.ExtendedItem.View as GraphicsBase;
            if (g != null)
            {
                g.DrawingMode = DrawingMode.Normal;
            }

            // Stopped before the operation finishes, whether or not there is an operation to
            // commit or abort.
            ServiceContainerExtension.GetSerializationService(this.Context.Services).Stop();

            if (this.operation != null)
            {
                // A canceled drag aborts without syncing the layout.
                if (listener.IsCanceled)
                {
                    this.operation.Abort();
                }
                else
                {
                    if (this.commitProperties && !this.synchronousPosition)
                    {
                        DesignItemExtension.SyncShapeLayout(this.ExtendedItem);
                    }

                    this.operation.Commit();
                }

                // The size display is hidden on both the commit and the abort path.
                this.HideSizeDisplayExtension();
            }
        }

        /// <summary>
        /// 拖拽任务
        /// </summary>
        /// <param name="vector">偏移量</param>
        /// <param name="drag"></param>
        protected virtual void ProcessingDragVector(ref Vector vector, DragDetectionListener drag)
        {
        }

        /// <summary>
        /// 创建改变大小的操作
        /// </summary>
        protected virtual IResizeOperation CreateResizeOperation()
        {
            // Default operation for the extended item; subclasses override this to resize in
            // another way.
            return new ResizeOperation(this.ExtendedItem);
        }

        /// <summary>
        /// 设计项属性改变时刷新拖拽标识
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change re-arranges the thumbs and re-checks their visibility; only
            // lock and rotation changes also update enabled state or cursors.
            this.UpdateThumbsPosition();
            this.UpdateThumbsVisible();

            if (e.PropertyName == Presentation.Shapes.DesignTimeProperties.IsLockedProperty.Name)
            {
                this.UpdateThumbsEnabled();
            }

            else if (e.PropertyName == Presentation.Media.ShapeRotate.AngleProperty.Name)
            {
                this.UpdateThumbsCursor();
            }
        }
        #region Thumbs 对应的方法
        /// <summary>
        /// 更新所有拖拽标识对应的位置
        /// </summary>
        public void UpdateThumbsPosition()
        {
            // No thumb is moved directly; invalidating the arrange makes the panel reapply each
            // thumb's placement.
            this.AdornerPanel.InvalidateArrange();
        }

        /// <summary>
        /// 根据锁定状态更新所有拉伸点的交互性
        /// </summary>
        private void UpdateThumbsEnabled()
        {
            // A locked item keeps its thumbs but disables them, so they can still be visible
            // without reacting to drags.
            bool isLocked = this.ExtendedItem.IsLocked(false);

            foreach (CustomResizeThumb thumb in this.ResizeThumbs)
            {
                thumb.IsEnabled = !isLocked;
            }
        }

        protected override void OnRemove()
        {
            // Removes the two subscriptions made in OnInitialized before the base removal runs.
            this.ExtendedItem.PropertyChanged -= this.OnPropertyChanged;
            this.Services.Selection.PrimarySelectionChanged -= this.OnPrimarySelectionChanged;
            base.OnRemove();
        }
        #endregion

        /// <summary>
        /// 主选中项改变时更新拖拽标识的选中状态
        /// </summary>
        private void OnPrimarySelectionChanged(object sender, EventArgs e)
        {
            // Each thumb is told whether this item is the primary selection.
            bool isPrimarySelection = this.Services.Selection.PrimarySelection == this.ExtendedItem;

            foreach (CustomResizeThumb thumb in this.AdornerPanel.Children)
            {
                thumb.IsPrimarySelection = isPrimarySelection;
            }
        }

        /// <summary>
        /// 更新所有拉伸点的可见性
        /// </summary>
        private void UpdateThumbsVisible()
        {
            // When the item also has a ResizeAdornerProvider, the thumbs' visibility is left as it
            // is.
            if (this.ExtendedItem.Extensions.OfType<ResizeAdornerProvider>().Count() != 0)
            {
                return;
            }

            foreach (var thumb in this.ResizeThumbs)
            {
                bool visibility;
                // A thumb is visible only when a behavior exists, ThumbCanShow allows it and the
                // behavior permits a resize at that alignment.
                if (this.ResizeBehavior != null && this.ThumbCanShow(thumb))
                {
                    visibility = this.ResizeBehavior.CanPlace(this.ExtendedItemArray, PlacementType.Resize, thumb.Alignment);
                }
                else
                {
                    visibility = false;
                }

                thumb.Visibility = visibility ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// 刷新大小显示控件
        /// </summary>
        private void RefreshSizeDisplayExtension()
        {
            // Only the first CustomSizeDisplayExtension is used; if there is none, nothing
            // happens.
            var sizeDisplay = this.ExtendedItem.Extensions.OfType<CustomSizeDisplayExtension>().FirstOrDefault();

            if (sizeDisplay != null)
            {
                this.SetSizeDisplayVisible(sizeDisplay);
            }
        }

        /// <summary>
        /// 隐藏大小显示控件
        /// </summary>
        private void HideSizeDisplayExtension()
        {
            var sizeDisplay = this.ExtendedItem.Extensions.OfType<CustomSizeDisplayExtension>().FirstOrDefault();

            if (sizeDisplay != null)
            {
                sizeDisplay.HideWidthAndHeightDisplay();
            }
        }

        /// <summary>
        /// 隐藏因图形发生变化需要而生成的数据标识
        /// </summary>
        public void HideResizeThumbs()
        {
            // Hides all eight thumbs regardless of behavior or lock state.
            foreach (var thumb in this.ResizeThumbs)
            {
                thumb.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 显示发生大小变化需要的标识
        /// </summary>
        public void ShowResizeThumbs()
        {
            // Uses only ThumbCanShow, not the placement behavior, so it can show thumbs that
            // UpdateThumbsVisible would hide.
            foreach (var thumb in this.ResizeThumbs)
            {
                thumb.Visibility = this.ThumbCanShow(thumb) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// 是否显示拖拽标识控件
        /// </summary>
        /// <param name="thumb">需要进一步比较的条件</param>
        /// <returns>是否显示该拖拽标识控件</returns>
        protected virtual bool ThumbCanShow(ResizeThumb thumb)
        {
            // The base class allows every thumb; subclasses can return false to hide certain
            // alignments.
            return true;
        }

        /// <summary>
        /// 设置大小标识显示控件是否显示
        /// </summary>
        /// <param name="sizeDisplay">需要控制的大小标识控件</param>
        protected virtual void SetSizeDisplayVisible(CustomSizeDisplayExtension sizeDisplay)
        {
            // Hook called at drag start; subclasses can show only part of the size display.
            sizeDisplay.ShowWidthAndHeightDisplay();
        }

        /// <summary>
        /// 获取拖拽标识的布局方式
        /// </summary>
        /// <returns>布局对象</returns>
        protected virtual AdornerPlacement GetThumbPlacement()
        {
            // A new arranger per call, so no two thumbs share a placement instance.
            return new ThumbArranger();
        }
    }
}
