/*
 * Adds eight resize handles to a selected GroupCanvas in the designer, in place of the generic
 * resize-thumb extensions for that type. Each handle is a CustomResizeThumb placed on one adorner
 * panel at an edge or corner, and its DragListener routes drag start, change and completion into
 * one CanvasResizeOperation built for the extended item. The operation is started with the dragged
 * handle's alignment, fed each drag delta, then committed or aborted and dropped, so each drag
 * gets a fresh one. Subscriptions to the selection service and the item's property changes keep
 * each handle's primary-selection flag and enabled state current.
 */
using System;
using System.Linq;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Adorners;
using System.Windows.Input;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Operations.Resize;
using System.Windows.Controls;
using ICSharpCode.WpfDesign.Designer.Controls;
using ResizeOperations;

namespace FenviDor.GraphicsDesigner.Extensions.Resize
{
    /// <summary>
    /// 组合图元的调整尺寸扩展
    /// </summary>
    [ICSharpCode.WpfDesign.Extensions.ExtensionFor(typeof(GroupCanvas), OverrideExtension = typeof(ResizeThumbExtension))]
    [ICSharpCode.WpfDesign.Extensions.ExtensionFor(typeof(GroupCanvas), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    public class GroupGraphicsResizeThumbExtension : SelectionAdornerProvider
    {
        #region 成员变量和属性

        /// <summary>
        /// 绘制所有拖动句柄的面板
        /// </summary>
        AdornerPanel _adornerPanel = new AdornerPanel { Order = AdornerOrder.BehindForeground };

        /// <summary>
        /// 保存由拖拽句柄进行的调整尺寸操作的实例
        /// </summary>
        IResizeOperation _resizeOperation;

        /// <summary>
        /// 缩放块集合
        /// </summary>
        CustomResizeThumb[] _thumbs;

        /// <summary>
        /// 缩放块宽度
        /// </summary>
        public const double ThumbWidth = 8;

        /// <summary>
        /// 缩放块高度
        /// </summary>
        public const double ThumbeHeight = 8;

        #endregion

        #region 构造方法

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupGraphicsResizeThumbExtension"/> class.
        /// </summary>
        public GroupGraphicsResizeThumbExtension()
        {
            #region 创建扩展对应的Adorner

            // Each CreateThumb call already adds its handle to _adornerPanel, so the panel holds
            // all eight before it is registered below; the array is kept for the show, hide and
            // enable loops.
            _thumbs = new[]
			{
				CreateThumb(PlacementAlignment.TopLeft, Cursors.SizeNWSE),
				CreateThumb(PlacementAlignment.Top, Cursors.SizeNS),
				CreateThumb(PlacementAlignment.TopRight, Cursors.SizeNESW),
				CreateThumb(PlacementAlignment.Left, Cursors.SizeWE),
				CreateThumb(PlacementAlignment.Right, Cursors.SizeWE),
				CreateThumb(PlacementAlignment.BottomLeft, Cursors.SizeNESW),
				CreateThumb(PlacementAlignment.Bottom, Cursors.SizeNS),
				CreateThumb(PlacementAlignment.BottomRight, Cursors.SizeNWSE)
			};

            #endregion

            // Registering the panel is what makes the handles appear with the selection;
            // AdornerOrder.BehindForeground sets its layer among the other adorners.
            Adorners.Add(_adornerPanel);
        }

        #endregion

        #region 成员方法

        /// <summary>
        /// 创建一个Thumb
        /// </summary>
        CustomResizeThumb CreateThumb(PlacementAlignment a, Cursor b)
        {
            // Every handle is marked GroupSelection and gets the 8 by 8 size from the constants,
            // so only its cursor, alignment and placement differ.
            CustomResizeThumb thumb = new CustomResizeThumb();

            // 设置Thumb宽度和高度
            thumb.Width = ThumbWidth;
            thumb.Height = ThumbeHeight;

            // 设置鼠标样式
            thumb.Cursor = b;

            // 对齐类型
            thumb.Alignment = a;

            // 设置Thumb类型为GroupSelection
            thumb.ResizeType = FenviDor.GraphicsDesigner.Controls.ResizeType.GroupSelection;

            // 将Thumb添加到AdornerPanel
            AdornerPanel.SetPlacement(thumb, GetPlacement(a));
            // Handles live only as panel children, and the selection handler finds them by type
            // among those children.
            _adornerPanel.Children.Add(thumb);

            // 注册Thumb的拖拽事件
            DragListener dl = new DragListener(thumb);
            // All eight listeners feed the same handlers, which share _resizeOperation, so only
            // one resize is tracked at a time.
            dl.Started += new DragHandler(ResizeStarted);
            dl.Changed += new DragHandler(ResizeChanged);
            dl.Completed += new DragHandler(ResizeCompleted);

            return thumb;
        }

        /// <summary>
        /// 根据对齐方式返回Adorner类型
        /// </summary>
        RelativePlacement GetPlacement(PlacementAlignment a)
        {
            // Handles on a left or top side shift 4 units in the positive direction, and right or
            // bottom ones 4 units back, which is half the 8-unit handle; for TopLeft this gives
            // XOffset 4 and YOffset 4. A centered axis keeps offset 0.
            RelativePlacement p = new RelativePlacement(a.Horizontal, a.Vertical);
            System.Windows.HorizontalAlignment h = a.Horizontal;
            if (h == System.Windows.HorizontalAlignment.Left)
            {
                p.XOffset = 4;
            }
            else if (h == System.Windows.HorizontalAlignment.Right)
            {
                p.XOffset = -4;
            }
            VerticalAlignment v = a.Vertical;
            if (v == VerticalAlignment.Top)
            {
                p.YOffset = 4;
            }
            else if (v == VerticalAlignment.Bottom)
            {
                p.YOffset = -4;
            }

            return p;
        }

        #region Resize触发事件

        /// <summary>
        /// 调整尺寸开始
        /// </summary>
        void ResizeStarted(DragListener e)
        {
            CustomResizeThumb thumb = e.Target as CustomResizeThumb;
            // An operation left from an earlier drag is reused; otherwise a new one is bound to
            // the group.
            if (this._resizeOperation == null)
                this._resizeOperation = CreateResizeOperation();
            if (this._resizeOperation != null)
                this._resizeOperation.Start(thumb.Alignment);
        }

        /// <summary>
        /// 尺寸改变
        /// </summary>
        void ResizeChanged(DragListener e)
        {
            // Deltas that arrive with no active operation are ignored.
            if (this._resizeOperation != null)
                this._resizeOperation.Resize(e.Delta);
        }

        /// <summary>
        /// 尺寸调整完成
        /// </summary>
        void ResizeCompleted(DragListener e)
        {
            // A cancelled drag aborts the operation and a finished one commits it; clearing the
            // field afterwards makes the next ResizeStarted create a new operation.
            if (e.IsCanceled)
            {
                this._resizeOperation.Abort();
            }
            else
            {
                this._resizeOperation.Commit();
            }
            this._resizeOperation = null;
        }

        #endregion

        /// <summary>
        /// 创建Resize实例
        /// </summary>
        IResizeOperation CreateResizeOperation()
        {
            // The operation works on the extended group item itself rather than on the dragged
            // handle.
            return new CanvasResizeOperation(this.ExtendedItem);
        }

        #endregion

        #region IAdornerProvider - 实现

        /// <summary>
        /// Called when this extension is added to an item.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // register for property change
            this.ExtendedItem.PropertyChanged += Item_PropertyChanged;

            // Both updates run once right away, because the subscribed events only report later
            // changes and the handles would otherwise start with default flags.
            this.Services.Selection.PrimarySelectionChanged += OnPrimarySelectionChanged;

            OnPrimarySelectionChanged(null, null);

            OnPrimarySelectionChanged();
        }

        /// <summary>
        /// Called when this extension is removed from an item.
        /// </summary>
        protected override void OnRemove()
        {
            // Unsubscribing both handlers keeps the selection service and the item from calling
            // back into a removed extension.
            this.Services.Selection.PrimarySelectionChanged -= OnPrimarySelectionChanged;
            // deregister property change
            this.ExtendedItem.PropertyChanged -= Item_PropertyChanged;

            base.OnRemove();
        }

        /// <summary>
        /// 隐藏缩放块
        /// </summary>
        public void HideResizeThumbs()
        {
            // Hidden, unlike Collapsed, keeps each handle's layout slot while it is invisible.
            foreach (var thumb in this._thumbs)
                thumb.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// 显示缩放块
        /// </summary>
        public void ShowResizeThumbs()
        {
            foreach (var thumb in this._thumbs)
                thumb.Visibility = Visibility.Visible;
        }

        #endregion

        #region 事件处理

        /// <summary>
        /// 控制是否启用缩放
        /// </summary>
        void Item_PropertyChanged(object o, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to the lock property is acted on, and it refreshes the enabled state
            // of the handles.
            if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            {
                OnPrimarySelectionChanged();
            }
        }

        void OnPrimarySelectionChanged(object sender, EventArgs e)
        {
            // The flag is true only when this group is the primary selection, so a group that is
            // merely one of several selected items gets false.
            bool flag = this.Services.Selection.PrimarySelection == this.ExtendedItem;//是否是首选项
            foreach (var thumb in _adornerPanel.Children.OfType<CustomResizeThumb>())
            {
                thumb.IsPrimarySelection = flag;
            }
        }

        void OnPrimarySelectionChanged()
        {
            // A locked item disables all eight handles, so no drag on them can start a resize.
            bool isLocked = DesignItemExtension.IsLocked(this.ExtendedItem, false);
            for (int i = 0; i < _thumbs.Length; i++)
            {
                _thumbs[i].IsEnabled = !isLocked;
            }
        }
        #endregion
    }
}
