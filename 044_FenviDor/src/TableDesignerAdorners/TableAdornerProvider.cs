/*
 * Draws draggable split-line thumbs over a selected Table in the designer so the user can resize
 * its columns and rows. OnInitialized builds one thumb between each pair of adjacent columns and
 * rows, then listens to the design item and the table so the thumbs are rebuilt when the lock
 * state, the widths/heights or the same-size flags change. A drag runs Started, Changed, Completed
 * in that order. Started snapshots the sizes and opens a change group, Changed rewrites the two
 * sizes beside the dragged line, and Completed commits or aborts the group. Double-clicking any
 * thumb opens the table's settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows;
using System.ComponentModel;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Gestures;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows.Media;
using System.Windows.Input;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Operations;

namespace TableDesignerAdorners
{
    /// <summary>
    /// Selection adorner provider attached to Table design items; it owns one adorner panel holding
    /// every resize thumb.
    /// </summary>
    [ExtensionFor(typeof(Table))]
    class TableAdornerProvider : SelectionAdornerProvider
    {
        /// <summary>
        /// Single panel created in the constructor. Thumbs are added to and removed from its
        /// Children and never to Adorners directly.
        /// </summary>
        private readonly object _adornerPanel;
        private object _table;
        private readonly List<TableRowResizeThumb> _rowHeightResizeThumbs;
        private readonly List<TableColumnResizeThumb> _columnWidthResizeThumbs;
        /// <summary>
        /// Set between drag start and completion so OnTablePropertyChanged skips rebuilding the
        /// thumbs while the drag itself rewrites ColumnWidths.
        /// </summary>
        private bool _isResizeColumnWidth;
        private bool _isResizeRowHeight;
        /// <summary>
        /// Widths captured at drag start. Every Changed step computes from this snapshot and the
        /// total delta, not from the previous step. Null outside a drag.
        /// </summary>
        private DoubleCollection _oldColumnWidths;
        private DoubleCollection _oldRowHeights;
        /// <summary>
        /// Change group opened at column drag start and closed in Completed, so one whole drag
        /// becomes a single undoable step.
        /// </summary>
        private object _changeGroupColumnWidth;
        private object _changeGroupRowHeight;

        public TableAdornerProvider()
        {
            _adornerPanel = new AdornerPanel
            {
                Order = AdornerOrder.BehindForeground
            };

            // The panel is registered once here, so later rebuilds only swap its children.
            Adorners.Add((AdornerPanel)_adornerPanel);

            _columnWidthResizeThumbs = new List<TableColumnResizeThumb>();
            _rowHeightResizeThumbs = new List<TableRowResizeThumb>();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Events are subscribed only after the table is known, which OnRemove relies on when
            // it unsubscribes the same handlers.
            _table = ((DefaultExtension)this).ExtendedItem.View as Table;
            if (_table == null)
                throw new ArgumentNullException("table");

            // Builds the initial thumbs, subject to the same checks that later rebuilds use.
            AddResizingThumbs();

            ((DesignItem)((DefaultExtension)this).ExtendedItem).PropertyChanged += OnDesignItemPropertyChanged;
            ((Table)_table).PropertyChanged += OnTablePropertyChanged;
        }

        protected override void OnRemove()
        {
            // Detaches the handlers attached in OnInitialized so the removed extension stops
            // rebuilding thumbs.
            base.OnRemove();

            ((DesignItem)((DefaultExtension)this).ExtendedItem).PropertyChanged -= OnDesignItemPropertyChanged;
            ((Table)_table).PropertyChanged -= OnTablePropertyChanged;
        }

        private void OnDesignItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the lock property matters here; a change re-runs both CanResize checks and
            // either rebuilds or clears each thumb set.
            if (e.PropertyName != DesignTimeProperties.IsLockedProperty.Name)
                return;

            AddColumnWidthSetting();
            AddRowHeightSetting();
        }

        private void OnTablePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new line width only changes thumb geometry, so re-arranging the panel is enough.
            // The thumb count stays the same.
            if (e.PropertyName == Table.SplitLineWidthProperty.Name)
            {
                ((AdornerPanel)_adornerPanel).InvalidateArrange();
            }
            else if (e.PropertyName == Table.RowHeightsProperty.Name)
            {
                // During a drag the handler's own assignment raises this event; rebuilding then
                // would remove the thumb being dragged. Completed rebuilds instead.
                if (_isResizeRowHeight)
                    return;

                AddRowHeightSetting();
            }
            else if (e.PropertyName == Table.ColumnWidthsProperty.Name)
            {
                if (_isResizeColumnWidth)
                    return;

                AddColumnWidthSetting();
            }
            else if (e.PropertyName == Table.IsSameColumnWidthProperty.Name)
            {
                // Toggling same-width can enable or disable column resizing, so the thumbs are
                // recreated or cleared.
                AddColumnWidthSetting();
            }
            else if (e.PropertyName == Table.IsSameRowHeightProperty.Name)
            {
                AddRowHeightSetting();
            }
        }

        private bool CanResizeRowHeight()
        {
            // Row thumbs exist only while the table allows per-row heights and the greXz0AOtW
            // check on the item returns false.
            return _table != null && !((Table)_table).IsSameRowHeight && !PropertyEditorService.greXz0AOtW(((DefaultExtension)this).ExtendedItem, false);
        }

        private bool CanResizeColumnWidth()
        {
            return _table != null && !((Table)_table).IsSameColumnWidth && !PropertyEditorService.greXz0AOtW(((DefaultExtension)this).ExtendedItem, false);
        }

        /// <summary>
        /// Each direction is checked on its own, so a table may show column thumbs, row thumbs,
        /// both or neither.
        /// </summary>
        private void AddResizingThumbs()
        {
            if (CanResizeColumnWidth())
                AddHorizontalMeasurementLines();

            if (CanResizeRowHeight())
                AddVerticalMeasurementLines();
        }

        private void OnResizingThumbDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The thumb's double-click opens the settings for the whole table item, not only for
            // the clicked line.
            SettingOperation.ShowSetting(((DefaultExtension)this).ExtendedItem, null);
        }

        /// <summary>
        /// Both null counts as equal and one null as different. Elements are compared with
        /// DoubleUtil.AreClose, so tiny floating-point differences do not count as a change.
        /// </summary>
        private static bool AreCollectionsEqual(DoubleCollection first, DoubleCollection second)
        {
            if (first == null && second == null)
                return true;

            if (first == null || second == null)
                return false;

            if (first.Count != second.Count)
                return false;

            for (var i = 0; i < first.Count; i++)
            {
                if (!DoubleUtil.AreClose(first[i], second[i]))
                    return false;
            }

            return true;
        }

        #region Resizing Column Width

        /// <summary>
        /// Places a column thumb as a vertical strip SplitLineWidth wide and as tall as the table,
        /// at the x given by GetColumnPosition for the thumb's column index.
        /// </summary>
        class ColumnResizePlacement : AdornerPlacement
        {
            public override void Arrange(AdornerPanel panel, UIElement adorner, Size arrangeBounds)
            {
                var table = ((AdornerPanel)panel).AdornedElement as Table;

                if (table == null)
                    throw new ArgumentNullException("table");

                var thumb = adorner as TableColumnResizeThumb;
                if (thumb == null)
                    throw new ArgumentNullException("resizeThumb");

                adorner.Arrange(
                    new Rect(
                        table.GetColumnPosition(thumb.ColumnIndex), 0, table.SplitLineWidth, table.ActualHeight));
            }
        }

        private void OnColumnWidthResizingThumbStarted(DragDetectionListener listener)
        {
            var table = ((DefaultExtension)this).ExtendedItem.View as Table;
            if (table == null)
                throw new ArgumentNullException("table");

            // Marks the drag as active before the widths change, so the table's notifications are
            // ignored until Completed.
            _isResizeColumnWidth = true;
            _oldColumnWidths = table.ColumnWidths;

            // Groups every width assignment of this drag under one titled change on the extended
            // item.
            _changeGroupColumnWidth = ((DesignItem)((DefaultExtension)this).ExtendedItem).Context.OpenGroup("调整表格列宽", new[] { ((DefaultExtension)this).ExtendedItem });
        }

        private void OnColumnWidthResizingThumbChanged(DragDetectionListener listener)
        {
            var resizeThumb = listener.Target as TableColumnResizeThumb;
            if (resizeThumb == null)
                throw new ArgumentNullException("resizeThumb");

            var table = ((DefaultExtension)this).ExtendedItem.View as Table;
            if (table == null)
                throw new ArgumentNullException("table");

            var zoom = ZoomSettingInfo.Instance.CurrentZoom;
            var index = resizeThumb.ColumnIndex;
            // The upper bound keeps the next column at least 1 wide. Example: old widths [100, 50]
            // give a maximum of 149 for column 0.
            double right = _oldColumnWidths[index] + _oldColumnWidths[index + 1] - 1;
            // The mouse delta is in screen units, so dividing by the zoom converts it to table
            // units. Example: delta X 30 at zoom 2 gives 100 + 15 = 115.
            var value = _oldColumnWidths[index] + listener.Delta.X / zoom;

            // Clamping to [1, right] keeps both neighbouring columns at 1 or wider. A drag of 200
            // at zoom 2 (value 200) becomes 149, leaving the next column at 1.
            if (value < 1d)
                value = 1d;
            if (value > right)
                value = right;

            var newColumnWidths = _oldColumnWidths.Clone() as DoubleCollection;
            newColumnWidths[index] = value;
            // The right neighbour takes the remainder, so the pair's total and every other column
            // keep their sizes. For 115 the result is [115, 35].
            newColumnWidths[index + 1] = _oldColumnWidths[index] + _oldColumnWidths[index + 1] - value;

            // Skips the assignment when nothing moved, which avoids needless property
            // notifications on every small mouse move.
            if (AreCollectionsEqual(table.ColumnWidths, newColumnWidths))
                return;

            table.ColumnWidths = newColumnWidths;
        }

        private void OnColumnWidthResizingThumbCompleted(DragDetectionListener listener)
        {
            if (!(((DefaultExtension)this).ExtendedItem.View is Table))
                throw new ArgumentNullException("table");

            // Cleared before the commit so the notifications and rebuild that follow are no longer
            // suppressed.
            _isResizeColumnWidth = false;

            if (listener.IsCanceled)
            {
                ((ChangeGroup)_changeGroupColumnWidth).Abort();
            }
            else
            {
                ((ChangeGroup)_changeGroupColumnWidth).Commit();
                // Rebuilds the thumbs once, since rebuilding was skipped throughout the drag. The
                // cancel path does not rebuild.
                AddColumnWidthSetting();
            }

            // Resetting both fields readies the provider for the next drag.
            _changeGroupColumnWidth = null;
            _oldColumnWidths = null;
        }

        #endregion

        #region Resizing RowHeight

        /// <summary>
        /// Row counterpart of ColumnResizePlacement: a horizontal strip across the table's full
        /// width, SplitLineWidth high, at the row's GetRowPosition.
        /// </summary>
        class RowResizePlacement : AdornerPlacement
        {
            public override void Arrange(AdornerPanel panel, UIElement adorner, Size arrangeBounds)
            {
                var table = ((AdornerPanel)panel).AdornedElement as Table;

                if (table == null)
                    throw new ArgumentNullException("table");

                var thumb = adorner as TableRowResizeThumb;
                if (thumb == null)
                    throw new ArgumentNullException("resizeThumb");

                adorner.Arrange(
                    new Rect(
                        0, table.GetRowPosition(thumb.RowIndex), table.ActualWidth, table.SplitLineWidth));
            }
        }

        private void OnRowHeightResizingThumbStarted(DragDetectionListener listener)
        {
            var table = ((DefaultExtension)this).ExtendedItem.View as Table;

            if (table == null)
                throw new ArgumentNullException("table");

            // Same start sequence as for columns: suppress rebuilds, snapshot the heights, open
            // one change group.
            _isResizeRowHeight = true;
            _oldRowHeights = table.RowHeights;

            _changeGroupRowHeight =
                ((DesignItem)((DefaultExtension)this).ExtendedItem).Context.OpenGroup("调整表格行高", new[] { ((DefaultExtension)this).ExtendedItem });
        }

        private void OnRowHeightResizingThumbChanged(DragDetectionListener listener)
        {
            var resizeThumb = listener.Target as TableRowResizeThumb;
            if (resizeThumb == null)
                throw new ArgumentNullException("resizeThumb");

            var table = ((DefaultExtension)this).ExtendedItem.View as Table;
            if (table == null)
                throw new ArgumentNullException("table");

            var zoom = ZoomSettingInfo.Instance.CurrentZoom;
            var index = resizeThumb.RowIndex;

            // Keeps the following row at least 1 high, as the column logic does for widths.
            double right = _oldRowHeights[index] + _oldRowHeights[index + 1] - 1;

            // Uses the vertical delta, again scaled by the current zoom.
            var value = _oldRowHeights[index] + listener.Delta.Y / zoom;

            if (value < 1d)
                value = 1d;
            if (value > right)
                value = right;

            var newRowHeights = _oldRowHeights.Clone() as DoubleCollection;
            newRowHeights[index] = value;
            // The row below absorbs the difference, so the two rows' combined height stays
            // constant.
            newRowHeights[index + 1] = _oldRowHeights[index] + _oldRowHeights[index + 1] - value;

            if (AreCollectionsEqual(table.RowHeights, newRowHeights))
                return;

            table.RowHeights = newRowHeights;
        }

        private void OnRowHeightResizingThumbCompleted(DragDetectionListener listener)
        {
            if (!(((DefaultExtension)this).ExtendedItem.View is Table))
                throw new ArgumentNullException("table");

            // Mirrors the column completion: end suppression, then commit with a rebuild or abort
            // without one.
            _isResizeRowHeight = false;

            if (listener.IsCanceled)
            {
                ((ChangeGroup)_changeGroupRowHeight).Abort();
            }
            else
            {
                ((ChangeGroup)_changeGroupRowHeight).Commit();
                AddRowHeightSetting();
            }

            _changeGroupRowHeight = null;
            _oldRowHeights = null;
        }

        #endregion

        #region Column Width

        /// <summary>
        /// Always removes the existing column thumbs first, so a repeated call never leaves
        /// duplicates. Thumbs are re-added only when column resizing is allowed.
        /// </summary>
        private void AddColumnWidthSetting()
        {
            if (CanResizeColumnWidth())
            {
                ResetHorizontalMeasurementLines();
                AddHorizontalMeasurementLines();
            }
            else
            {
                ResetHorizontalMeasurementLines();
            }
        }

        /// <summary>
        /// Removes only the thumbs this provider created, then forgets them.
        /// </summary>
        private void ResetHorizontalMeasurementLines()
        {
            foreach (var line in _columnWidthResizeThumbs)
            {
                ((AdornerPanel)_adornerPanel).Children.Remove(line);
            }

            _columnWidthResizeThumbs.Clear();
        }

        /// <summary>
        /// Creates ColumnWidths.Count - 1 thumbs, one per inner boundary. Example: four columns
        /// give thumbs for indices 0 to 2, and one or zero columns give none. Index i is the
        /// boundary after column i, which the drag handler reads together with column i + 1.
        /// </summary>
        private void AddHorizontalMeasurementLines()
        {
            for (var i = 0; i < ((Table)_table).ColumnWidths.Count - 1; i++)
            {
                var columnWidthResizeThumb = new TableColumnResizeThumb((Table)_table, i);
                columnWidthResizeThumb.Cursor = Cursors.SizeWE;
                AdornerPanel.SetPlacement(columnWidthResizeThumb, new ColumnResizePlacement());
                ((AdornerPanel)_adornerPanel).Children.Add(columnWidthResizeThumb);

                // Every thumb shares one double-click handler, which opens the table settings.
                columnWidthResizeThumb.MouseDoubleClick += new MouseButtonEventHandler(OnResizingThumbDoubleClick);

                // Each thumb gets its own drag listener, but all listeners share the provider's
                // snapshot and change group fields, so one drag at a time is assumed.
                var gestureListener = new DragDetectionListener(columnWidthResizeThumb);
                gestureListener.Started += OnColumnWidthResizingThumbStarted;
                gestureListener.Changed += OnColumnWidthResizingThumbChanged;
                gestureListener.Completed += OnColumnWidthResizingThumbCompleted;

                _columnWidthResizeThumbs.Add(columnWidthResizeThumb);
            }
        }

        #endregion

        #region Row Height

        /// <summary>
        /// Row-height counterpart of AddColumnWidthSetting: clear, then rebuild only if row
        /// resizing is allowed.
        /// </summary>
        private void AddRowHeightSetting()
        {
            if (CanResizeRowHeight())
            {
                ResetVerticalMeasurementLines();
                AddVerticalMeasurementLines();
            }
            else
            {
                ResetVerticalMeasurementLines();
            }
        }

        private void ResetVerticalMeasurementLines()
        {
            foreach (var line in _rowHeightResizeThumbs)
            {
                ((AdornerPanel)_adornerPanel).Children.Remove(line);
            }

            _rowHeightResizeThumbs.Clear();
        }

        private void AddVerticalMeasurementLines()
        {
            // One thumb per boundary between adjacent rows, RowHeights.Count - 1 in total; thumb i
            // resizes rows i and i + 1.
            for (var i = 0; i < ((Table)_table).RowHeights.Count - 1; i++)
            {
                var rowHeightResizeThumb = new TableRowResizeThumb((Table)_table, i);
                rowHeightResizeThumb.Cursor = Cursors.SizeNS;
                AdornerPanel.SetPlacement(rowHeightResizeThumb, new RowResizePlacement());
                ((AdornerPanel)_adornerPanel).Children.Add(rowHeightResizeThumb);

                rowHeightResizeThumb.MouseDoubleClick += new MouseButtonEventHandler(OnResizingThumbDoubleClick);

                var gestureListener = new DragDetectionListener(rowHeightResizeThumb);
                gestureListener.Started += OnRowHeightResizingThumbStarted;
                gestureListener.Changed += OnRowHeightResizingThumbChanged;
                gestureListener.Completed += OnRowHeightResizingThumbCompleted;

                _rowHeightResizeThumbs.Add(rowHeightResizeThumb);
            }
        }

        #endregion
    }
}
