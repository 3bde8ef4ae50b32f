/*
 * Shows draggable splitter adorners on a selected Table in the designer so its column widths and
 * row heights can be changed by dragging. Column and row thumbs are built separately; a gap
 * between column i and i+1 gets a thumb only when the table does not use uniform widths (or
 * heights) and the item is not locked. A drag snapshots the current sizes and opens a change
 * group. It then rewrites the two neighbouring sizes on every mouse move and commits or aborts the
 * group when the drag ends. Property-change handlers rebuild the thumbs when the table's sizes,
 * uniform-size flags or lock state change outside a drag.
 */
using ComponentLocking;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Gestures;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using System.ComponentModel;
using Torvoto.Presentation;

namespace TableResizeAdorners
{
    /// <summary>
    /// 为Table对象提供的动态特效支持。
    /// </summary>
    [ExtensionFor(typeof(Table))]
    internal class TableResizeAdornerProvider : SelectionAdornerProvider
    {
        #region 私有字段。

        /// <summary>
        /// Holds every thumb and is the only adorner this provider adds, so adding or removing a
        /// thumb from its Children is what shows or hides it.
        /// </summary>
        readonly AdornerPanel _adornerPanel;

        /// <summary>
        /// Set in OnInitialized from ExtendedItem.View; every later method reads sizes and flags
        /// from it.
        /// </summary>
        Table _table;

        /// <summary>
        /// Tracks the row thumbs currently in _adornerPanel so RefreshRowThumb can remove exactly
        /// those before rebuilding.
        /// </summary>
        readonly List<TableRowResizeThumb> RowResizeThumbList;

        readonly List<TableColumnResizeThumb> ColumnResizeThumbList;

        /// <summary>
        /// True between a row drag's Started and Completed, so the RowHeights change events raised
        /// by the drag itself do not tear down and recreate the thumb being dragged.
        /// </summary>
        bool _isRowInUpdating;

        bool _isColumnInUpdating;

        /// <summary>
        /// Column widths captured when a drag starts; every Changed step computes from these rather
        /// than from the previous step's result.
        /// </summary>
        DoubleCollection _oldColumnWidths;

        DoubleCollection _oldRowHeights;

        /// <summary>
        /// The undo group opened at drag start; all ColumnWidths assignments made during the drag
        /// fall inside it until Commit or Abort.
        /// </summary>
        ChangeGroup _columnChangeGroup;

        ChangeGroup _rowChangeGroup;

        #endregion

        #region 公共构造函数。

        /// <summary>
        /// 初始化<c>TableResizeAdornerProvider</c>类的实例。
        /// </summary>
        public TableResizeAdornerProvider()
            : base()
        {
            #region 初始化Thumb装饰器容器。

            _adornerPanel = new AdornerPanel();
            // Places the thumbs behind the designer's foreground adorners.
            _adornerPanel.Order = AdornerOrder.BehindForeground;

            #endregion

            #region 初始化行Thumb列表容器。

            RowResizeThumbList = new List<TableRowResizeThumb>();

            #endregion

            #region 初始化列Thumb列表容器。

            ColumnResizeThumbList = new List<TableColumnResizeThumb>();

            #endregion

            // The panel is registered once here; thumbs are later added to and removed from it
            // without re-adding the panel.
            Adorners.Add(_adornerPanel);
        }

        #endregion

        #region 公共事件处理器。

        /// <summary>
        /// 处理OnInitialized事件。
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Only a Table view is supported; any other view type fails immediately.
            _table = ExtendedItem.View as Table;

            #region 检查表格是否不为空。

            if (_table == null)
                throw new ArgumentNullException("table");

            #endregion

            // The thumb lists are still empty here, so thumbs can be created directly without
            // clearing.
            RefreshThumb();

            #region 触发Table绑定属性改变事件。

            // Listens on the design item for lock-state changes and on the Table for size and
            // layout changes; both subscriptions are undone in OnRemove.
            ExtendedItem.PropertyChanged += rootItem_PropertyChanged;

            _table.PropertyChanged += table_PropertyChanged;

            #endregion
        }

        /// <summary>
        /// 处理OnRemove事件。
        /// </summary>
        protected override void OnRemove()
        {
            base.OnRemove();
            ExtendedItem.PropertyChanged -= rootItem_PropertyChanged;
            _table.PropertyChanged -= table_PropertyChanged;
        }

        /// <summary>
        /// 处理设计项根元素绑定属性改变事件。
        /// </summary>
        /// <param name="sender">事件源对象。</param>
        /// <param name="e">易变属性的事件参数。该参数是绑定属性的名称，和旧值和新值。</param>
        void rootItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Locking or unlocking changes the result of both CanShow checks, so both kinds of
            // thumb are rebuilt.
            if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            {
                RefreshColumnThumb();
                RefreshRowThumb();
            }
        }

        /// <summary>
        /// 处理Table对象的绑定属性改变事件。
        /// </summary>
        /// <param name="sender">事件源对象。</param>
        /// <param name="e">易变属性的事件参数。该参数是绑定属性的名称，和旧值和新值。</param>
        void table_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Table.SplitLineWidthProperty.Name)
            {
                // A new split line width only changes thumb size, so rerunning the placements is
                // enough and no thumbs are recreated.
                _adornerPanel.InvalidateArrange();
            }
            else if (e.PropertyName == Table.RowHeightsProperty.Name)
            {
                // During a drag the thumbs are kept as they are, because rebuilding them would
                // drop the thumb the user is holding. OnRowThumbDetectionCompleted refreshes them
                // afterwards.
                if (!_isRowInUpdating)
                    RefreshRowThumb();
            }
            else if (e.PropertyName == Table.ColumnWidthsProperty.Name)
            {
                if (!_isColumnInUpdating)
                    RefreshColumnThumb();
            }
            else if (e.PropertyName == Table.IsSameColumnWidthProperty.Name)
            {
                // Switching between uniform and individual widths decides whether column thumbs
                // exist at all.
                RefreshColumnThumb();
            }
            else if (e.PropertyName == Table.IsSameRowHeightProperty.Name)
            {
                RefreshRowThumb();
            }
        }

        #endregion

        #region 公共方法。

        /// <summary>
        /// 刷新所有已创建的Thumb对象。
        /// </summary>
        void RefreshThumb()
        {
            // Creates without clearing first, so it relies on the lists being empty; it is only
            // called from OnInitialized.
            if (CanShowColumnThumbs())
                CreateResizeThumbsForColumn();

            if (CanShowRowThumbs())
                CreateResizeThumbsForRow();
        }

        /// <summary>
        /// 刷新所有已创建的行Thumb对象。
        /// </summary>
        void RefreshRowThumb()
        {
            #region 清除原来的Thumb对象。

            // Removes the old thumbs from the panel before clearing the list; clearing only the
            // list would leave them visible and still wired to drag handlers.
            foreach (var item in RowResizeThumbList)
            {
                _adornerPanel.Children.Remove(item);
            }

            RowResizeThumbList.Clear();

            #endregion

            // Stopping here after clearing leaves no row thumbs when heights are uniform or the
            // item is locked.
            if (!CanShowRowThumbs())
                return;

            CreateResizeThumbsForRow();
        }

        void thumb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking any thumb opens the settings for the whole table item rather than
            // for a single row or column.
            SettingOperation.ShowSetting(ExtendedItem, null);
        }

        /// <summary>
        /// 刷新所有已创建的列Thumb对象。
        /// </summary>
        void RefreshColumnThumb()
        {
            #region 清除原来的Thumb对象。

            foreach (var item in ColumnResizeThumbList)
            {
                _adornerPanel.Children.Remove(item);
            }

            ColumnResizeThumbList.Clear();

            #endregion

            if (!CanShowColumnThumbs())
                return;

            CreateResizeThumbsForColumn();
        }

        #endregion

        #region 私有方法。

        #region 检测是否需要显示Thumb对象

        /// <summary>
        /// 判断是否需要显示列Thumb对象。
        /// </summary>
        /// <returns>如果表格列宽不统一且未被锁定，返回true；否则返回false。</returns>
        bool CanShowColumnThumbs()
        {
            // Lock state is read each time rather than cached, so rootItem_PropertyChanged only
            // needs to trigger a refresh.
            return !_table.IsSameColumnWidth &&
                   !ComponentLockManager.IsItemLocked(ExtendedItem, false);
        }

        /// <summary>
        /// 判断是否需要显示行Thumb对象。
        /// </summary>
        /// <returns>如果表格行高不统一且未被锁定，返回true；否则返回false。</returns>
        bool CanShowRowThumbs()
        {
            return !_table.IsSameRowHeight &&
                   !ComponentLockManager.IsItemLocked(ExtendedItem, false);
        }

        #endregion

        #region 创建自动调整的Thumb对象。

        /// <summary>
        /// 创建所有列Thumb对象。
        /// </summary>
        void CreateResizeThumbsForColumn()
        {
            #region 创建新的Thumb对象。

            // One thumb per boundary between neighbouring columns. For example, 4 widths give
            // thumbs 0, 1 and 2, so index i + 1 is always a valid column in the drag handlers.
            // With zero or one column the loop does not run.
            int count = _table.ColumnWidths.Count - 1;
            for (int i = 0; i < count; i++)
            {
                var thumb = new TableColumnResizeThumb(_table, i);
                thumb.Cursor = Cursors.SizeWE;
                // Each thumb gets its own placement instance; ColumnThumbPlacement positions it
                // from the thumb's ColumnIndex.
                AdornerPanel.SetPlacement(thumb, new ColumnThumbPlacement());

                _adornerPanel.Children.Add(thumb);
                thumb.MouseDoubleClick += thumb_MouseDoubleClick;

                // The listener turns mouse drags on this thumb into Started, Changed and Completed
                // callbacks that share the fields of this provider.
                DragDetectionListener resizeDetector = new DragDetectionListener(thumb);
                resizeDetector.Started += OnColumnResizeDetectionStarted;
                resizeDetector.Changed += OnColumnResizeDetectionChanged;
                resizeDetector.Completed += OnColumnResizeDetectionCompleted;

                ColumnResizeThumbList.Add(thumb);
            }

            #endregion
        }

        /// <summary>
        /// 创建所有行Thumb对象。
        /// </summary>
        void CreateResizeThumbsForRow()
        {
            #region 创建新的Thumb对象。

            // One thumb per boundary between neighbouring rows; with fewer than two rows no row
            // thumbs are created.
            int count = _table.RowHeights.Count - 1;
            for (int i = 0; i < count; i++)
            {
                var thumb = new TableRowResizeThumb(_table, i);
                thumb.Cursor = Cursors.SizeNS;
                AdornerPanel.SetPlacement(thumb, new RowThumbPlacement());

                _adornerPanel.Children.Add(thumb);
                thumb.MouseDoubleClick += thumb_MouseDoubleClick;

                DragDetectionListener resizeDetector = new DragDetectionListener(thumb);
                resizeDetector.Started += OnRowThumbDetectionStarted;
                resizeDetector.Changed += OnRowThumbDetectionChanged;
                resizeDetector.Completed += OnRowThumbDetectionCompleted;

                RowResizeThumbList.Add(thumb);
            }

            #endregion
        }

        #endregion

        #region DragDetectionListener事件

        /// <summary>
        /// 处理器TableColumnResizeThumb改变表格列宽度的调整开始事件。
        /// </summary>
        /// <param name="detectionListener">重置大小活动监听器。</param>
        void OnColumnResizeDetectionStarted(DragDetectionListener detectionListener)
        {
            if (_table == null)
                throw new ArgumentNullException("table");

            // Set before anything changes ColumnWidths, so table_PropertyChanged ignores the
            // drag's own updates.
            _isColumnInUpdating = true;

            _oldColumnWidths = _table.ColumnWidths;


            // Opens an undo group over ExtendedItem so the whole drag becomes one undoable step.
            _columnChangeGroup = ExtendedItem.Context.OpenGroup("调整表格列宽", new Collection<DesignItem>
                              {
                                  ExtendedItem
                              });
        }

        /// <summary>
        /// 处理器TableColumnResizeThumb改变表格列宽度的调整中事件。
        /// </summary>
        /// <param name="detectionListener">重置大小活动监听器。</param>
        void OnColumnResizeDetectionChanged(
            DragDetectionListener detectionListener)
        {
            var thumb =
                detectionListener.Target as TableColumnResizeThumb;
            if (thumb == null)
                throw new ArgumentNullException("resizeThumb");

            if (_table == null)
                throw new ArgumentNullException("table");

            #region 得到当前缩放率、调整的列、修改之前的列宽度。

            // The drag delta arrives in zoomed screen units and is divided by this to get table
            // units.
            double zoomRate = ZoomSettingInfo.Instance.CurrentZoom;

            int adjustColumn = thumb.ColumnIndex;//当前需要调整列

            var oldColumnWidths = this._oldColumnWidths;

            #endregion

            #region 计算调整后的列宽度。

            // Works on a clone so the snapshot stays unchanged for later Changed calls.
            var columnWidths = oldColumnWidths.Clone();

            // The two neighbouring columns share a fixed total and each must keep at least 1. For
            // example, with widths 100 and 50 the left column may range from 1 to 149.
            double maxWidth = oldColumnWidths[adjustColumn] +
                              oldColumnWidths[adjustColumn + 1] - 1;

            // Example: left width 100, Delta.X 30 at zoom 2 gives 100 + 15 = 115.
            double newWidth = columnWidths[adjustColumn] +
                          (detectionListener.Delta.X / zoomRate);

            if (newWidth < 1)
            {
                newWidth = 1;
            }

            if (newWidth > maxWidth)
            {
                newWidth = maxWidth;
            }

            // The right neighbour takes whatever the left one gave up, so the table's total width
            // stays constant. Continuing the example, 150 - 115 = 35.
            double nextWidth = oldColumnWidths[adjustColumn] +
                               oldColumnWidths[adjustColumn + 1] - newWidth;

            columnWidths[adjustColumn] = newWidth;
            columnWidths[adjustColumn + 1] = nextWidth;

            #endregion

            // Assigns only when the result differs beyond DoubleUtil.AreClose tolerance, so a
            // mouse move that changes nothing raises no property change.
            if (!IsEqual(_table.ColumnWidths, columnWidths))
            {
                _table.ColumnWidths = columnWidths;
            }
        }

        /// <summary>
        /// 处理器TableColumnResizeThumb改变表格列宽的调整完成事件。
        /// </summary>
        /// <param name="detectionListener">重置大小活动监听器。</param>
        void OnColumnResizeDetectionCompleted(
            DragDetectionListener detectionListener)
        {
            if (_table == null)
                throw new ArgumentNullException("table");

            // Cleared first so the RefreshColumnThumb call below and later external width changes
            // rebuild thumbs normally again.
            _isColumnInUpdating = false;

            if (detectionListener.IsCanceled == false)
            {
                // On success the group is committed and the thumbs are rebuilt to match the final
                // widths. On cancel, Abort undoes the widths written during the drag.
                this._columnChangeGroup.Commit();
                RefreshColumnThumb();
            }
            else
            {
                this._columnChangeGroup.Abort();
            }

            // Dropping the group and snapshot leaves no state from this drag for the next one.
            this._columnChangeGroup = null;
            _oldColumnWidths = null;
        }

        /// <summary>
        /// 处理器TableRowResizeThumb改变表格行高度的调整开始事件。
        /// </summary>
        /// <param name="detectionListener">重置大小活动监听器。</param>
        void OnRowThumbDetectionStarted(DragDetectionListener detectionListener)
        {
            if (_table == null)
                throw new ArgumentNullException("table");

            // Mirrors the column logic: table_PropertyChanged ignores RowHeights changes until the
            // drag completes.
            _isRowInUpdating = true;

            _oldRowHeights = _table.RowHeights;

            _rowChangeGroup = ExtendedItem.Context.OpenGroup("调整表格行高", new Collection<DesignItem>
                              {
                                  ExtendedItem
                              });
        }

        /// <summary>
        /// 处理TableRowResizeThumb改变表格行高度的调整中事件。
        /// </summary>
        /// <param name="detectionListener">重置大小活动监听器。</param>
        void OnRowThumbDetectionChanged(
            DragDetectionListener detectionListener)
        {
            var thumb =
                detectionListener.Target as TableRowResizeThumb;
            if (thumb == null)
                throw new ArgumentNullException("resizeThumb");

            if (_table == null)
                throw new ArgumentNullException("table");

            #region 得到当前缩放率、调整的行、修改之前的行高度。

            // Delta.Y is in zoomed units and is converted to table units by this factor.
            double zoomRate = (double)ZoomSettingInfo.Instance.CurrentZoom;

            int adjustRow = thumb.RowIndex;//当前需要调整行

            var oldRowHeights = this._oldRowHeights;

            #endregion

            #region 计算调整后的行高度。

            var newColumnHeights = oldRowHeights.Clone();

            // Like columns, the dragged row and the row below share a fixed total. With heights 40
            // and 20, the upper row stays between 1 and 59.
            double maxHeight = oldRowHeights[adjustRow] +
                               oldRowHeights[adjustRow + 1] - 1;

            // Example: height 40, Delta.Y -60 at zoom 1 gives -20, which is raised to 1 below, and
            // the next row becomes 59.
            double newHeight = newColumnHeights[adjustRow] +
                              (detectionListener.Delta.Y / zoomRate);

            if (newHeight < 1)
            {
                newHeight = 1;
            }

            if (newHeight > maxHeight)
            {
                newHeight = maxHeight;
            }

            double nextHeight = oldRowHeights[adjustRow] +
                               oldRowHeights[adjustRow + 1] - newHeight;

            newColumnHeights[adjustRow] = (double)newHeight;
            newColumnHeights[adjustRow + 1] = (double)nextHeight;

            #endregion

            // Writes RowHeights only on a real change, avoiding redundant change notifications
            // inside the undo group.
            if (!IsEqual(_table.RowHeights, newColumnHeights))
            {
                _table.RowHeights = newColumnHeights;
            }
        }

        /// <summary>
        /// 处理TableRowResizeThumb改变表格行高度的调整完成事件。
        /// </summary>
        /// <param name="detectionListener">重置大小活动监听器。</param>
        void OnRowThumbDetectionCompleted(DragDetectionListener detectionListener)
        {
            if (_table == null)
                throw new ArgumentNullException("table");

            _isRowInUpdating = false;

            // A completed drag commits and rebuilds the row thumbs; a canceled one aborts the
            // group, undoing the intermediate heights.
            if (detectionListener.IsCanceled == false)
            {
                this._rowChangeGroup.Commit();
                RefreshRowThumb();
            }
            else
            {
                this._rowChangeGroup.Abort();
            }

            this._rowChangeGroup = null;
            _oldRowHeights = null;
        }

        #endregion

        /// <summary>
        /// 对两个DoubleCollection是否相同进行比较。
        /// </summary>
        /// <param name="collection1">要比较的第一个集合。</param>
        /// <param name="collection2">要比较的第二个集合。</param>
        /// <returns>如果传入的集合相同（或都为空），返回值为true；否则为false。</returns>
        static bool IsEqual(DoubleCollection collection1, DoubleCollection collection2)
        {
            // Two nulls count as equal. A single null or differing counts are unequal before any
            // element is compared.
            if (collection1 == null && collection2 == null)
            {
                return true;
            }

            if (collection1 == null || collection2 == null ||
                collection1.Count != collection2.Count)
            {
                return false;
            }

            int count = collection1.Count;

            for (int i = 0; i < count; i++)
            {
                // Elements are compared with tolerance rather than ==, so tiny floating-point
                // differences from the zoom division count as equal.
                if (!DoubleUtil.AreClose(collection1[i], collection2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region 设置动态特效位置的类

        /// <summary>
        /// 列Thumb对象的放置方式。
        /// </summary>
        private class ColumnThumbPlacement : AdornerPlacement
        {
            /// <summary>
            /// 列导引器。
            /// </summary>
            /// <param name="adornerPanel">装饰器集容器。</param>
            /// <param name="child">装饰器容器里面的元素。</param>
            /// <param name="constraint">父对象的大小。</param>
            public override void Arrange(AdornerPanel adornerPanel, UIElement child,
                                         Size constraint)
            {
                #region 检查表格是否不为空。

                // The table is read from the adorned element rather than the provider, because
                // placements have no reference to the provider.
                var table = adornerPanel.AdornedElement as Table;
                if (table == null)
                    throw new ArgumentNullException("table");

                #endregion

                #region 转换列动态特效数据。

                var thumb = child as TableColumnResizeThumb;
                if (thumb == null)
                    throw new ArgumentNullException("resizeThumb");

                #endregion

                #region 得到当前的分隔线宽度。

                // The thumb is as wide as the split line. table_PropertyChanged reruns this
                // arrange when the split line width changes.
                double splitLineWidth = table.SplitLineWidth;

                #endregion

                // Holds x, y, width and height in that order. The thumb starts at the column's
                // position from GetColumnPosition, spans the full table height and is split line
                // wide.
                double[] arrangePosition = {
                                               table.GetColumnPosition(thumb.ColumnIndex),
                                               0,
                                               splitLineWidth,
                                               table.ActualHeight
                                           };

                child.Arrange(new Rect(arrangePosition[0],
                                       arrangePosition[1],
                                       arrangePosition[2],
                                       arrangePosition[3]));
            }
        }

        /// <summary>
        /// 行Thumb对象的放置方式。
        /// </summary>
        private class RowThumbPlacement : AdornerPlacement
        {
            /// <summary>
            /// 行导引器。
            /// </summary>
            /// <param name="adornerPanel">装饰器集容器。</param>
            /// <param name="child">装饰器容器里面的元素。</param>
            /// <param name="constraint">父对象的大小。</param>
            public override void Arrange(AdornerPanel adornerPanel, UIElement child,
                                         Size constraint)
            {
                #region 检查表格是否不为空。

                var table = adornerPanel.AdornedElement as Table;
                if (table == null)
                    throw new ArgumentNullException("table");

                #endregion

                #region 转换行动态特效数据。


                var thumb = child as TableRowResizeThumb;
                if (thumb == null)
                    throw new ArgumentNullException("resizeThumb");

                #endregion

                #region 得到当前的分隔线宽度。

                // Used here as the thumb's height, so the horizontal row splitter matches the
                // split line thickness.
                double splitLineWidth = table.SplitLineWidth;

                #endregion

                // Holds x, y, width and height in that order. The thumb spans the full table width
                // at the row's position from GetRowPosition.
                double[] arrangePosition = {
                                               0,
                                               table.GetRowPosition(thumb.RowIndex),
                                               table.ActualWidth,
                                               splitLineWidth
                                           };

                // Arranged in the panel's coordinates.
                child.Arrange(new Rect(arrangePosition[0],
                                       arrangePosition[1],
                                       arrangePosition[2],
                                       arrangePosition[3]));
            }
        }

        #endregion
    }
}
