/*
 * Keeps a DataGrid's generated columns in step with a bound item collection: each item in Columns
 * becomes one DynamicBindingDataGridColumn whose Header is the item itself, placed after the
 * grid's other columns. Columns are built when the grid loads, removed when it unloads, and
 * rebuilt when the Columns value is replaced while the grid is loaded. While loaded, a weak
 * CollectionChangedEventManager subscription routes item adds, moves, removes, replaces and resets
 * through CollectionChangedHandler to InsertColumns and RemoveColumns. Items and columns are
 * matched only by Equals on Header, so an item equal to an existing header is not added twice.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Torvoto.Annotations;

namespace Torvoto.Presentation.Behaviors.DataGrid
{
    /// <summary>
    /// 表示使<see cref="System.Windows.Controls.DataGrid"/>能够自动生成列的行为。
    /// </summary>
    public class DynamicDataGridColumnsBehavior : Behavior<System.Windows.Controls.DataGrid>
    {
        /// <summary>
        /// Holds the item source, where any object can be an item; a new value goes through
        /// OnColumnsPropertyChanged, which swaps columns only while the grid is loaded.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
            "Columns",
            typeof(IEnumerable),
            typeof(DynamicDataGridColumnsBehavior),
            new FrameworkPropertyMetadata(null, OnColumnsPropertyChanged));

        /// <summary>
        /// Created once per behavior and held in this field, so the weakly referenced listener
        /// lives as long as the behavior. The same instance is passed to AddListener and
        /// RemoveListener so that removal finds it.
        /// </summary>
        private readonly CollectionChangedHandler _changedHandler;

        public IEnumerable Columns
        {
            get { return (IEnumerable)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// 当<see cref="ColumnsProperty"/>依赖属性的值发生变化时发生。
        /// </summary>
        private static void OnColumnsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (DynamicDataGridColumnsBehavior)sender;

            // 如果行为对象尚未绑定到<see cref="System.Windows.Controls.DataGrid"/>对象，
            // 或目标<see cref="System.Windows.Controls.DataGrid"/>对象尚未加载时，
            // 不会自动为<see cref="System.Windows.Controls.DataGrid"/>生成列；
            // 在<see cref="System.Windows.Controls.DataGrid"/>
            // 的<see cref="FrameworkElement.Loaded"/>事件中执行生成列操作。
            if (behavior.AssociatedObject == null || !behavior.AssociatedObject.IsLoaded)
            {
                // Nothing is lost by returning here, because Loaded later calls InsertColumns with
                // whatever Columns holds at that time.
                return;
            }

            // 处理旧数据源。
            if (e.OldValue != null)
            {
                // Old columns are removed before the listener is dropped, matching columns by
                // header equality.
                behavior.RemoveColumns(e.OldValue as IEnumerable);

                var incc = e.OldValue as INotifyCollectionChanged;
                if (incc != null)
                {
                    // Stops changes in the replaced collection from reaching this behavior once
                    // its columns are gone.
                    CollectionChangedEventManager.RemoveListener(incc, behavior._changedHandler);
                }
            }

            // 处理新数据源。
            if (e.NewValue != null)
            {
                // Index 0 places the new items at the first dynamic column's position, directly
                // after the ordinary columns.
                behavior.InsertColumns(0, e.NewValue as IEnumerable);

                var incc = e.NewValue as INotifyCollectionChanged;
                if (incc != null)
                {
                    CollectionChangedEventManager.AddListener(incc, behavior._changedHandler);
                }
            }
        }

        /// <summary>
        /// This template and the other template and style properties below are copied onto each
        /// column when it is created. They have no change callback, so a later value reaches only
        /// columns made afterwards.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(
            "HeaderTemplate",
            typeof(DataTemplate),
            typeof(DynamicDataGridColumnsBehavior),
            new FrameworkPropertyMetadata(null));

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(
            "CellTemplate",
            typeof(DataTemplate),
            typeof(DynamicDataGridColumnsBehavior),
            new FrameworkPropertyMetadata(null));

        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }

        public static readonly DependencyProperty CellEditingTemplateProperty = DependencyProperty.Register(
            "CellEditingTemplate",
            typeof(DataTemplate),
            typeof(DynamicDataGridColumnsBehavior),
            new FrameworkPropertyMetadata(null));

        public DataTemplate CellEditingTemplate
        {
            get { return (DataTemplate)GetValue(CellEditingTemplateProperty); }
            set { SetValue(CellEditingTemplateProperty, value); }
        }

        public static readonly DependencyProperty CellStyleProperty = DependencyProperty.Register(
           "CellStyle",
           typeof(Style),
           typeof(DynamicDataGridColumnsBehavior),
           new FrameworkPropertyMetadata(null));

        public Style CellStyle
        {
            get { return (Style)GetValue(CellStyleProperty); }
            set { SetValue(CellStyleProperty, value); }
        }

        #region 重写父类方法

        /// <summary>
        /// 初始化<see cref="DynamicDataGridColumnsBehavior"/>对象的新实例。
        /// </summary>
        public DynamicDataGridColumnsBehavior()
        {
            // The handler keeps a reference back to this behavior so that weak events can reach
            // InsertColumns and RemoveColumns.
            _changedHandler = new CollectionChangedHandler(this);
        }

        /// <summary>
        /// 当行为对象附加到某个对象时调用，
        /// 添加对<see cref="Behavior{T}.AssociatedObject"/>加载和卸载事件的监视。
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // Column generation waits for Loaded, because OnColumnsPropertyChanged ignores new
            // values until the grid is loaded.
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        /// <summary>
        /// 当行为对象与关联对象分离时调用，
        /// 移除对加载和卸载事件的监视。
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;

            // Only the listener is dropped here. Generated columns stay in the grid unless
            // Unloaded has already removed them.
            var incc = Columns as INotifyCollectionChanged;
            if (incc != null)
            {
                CollectionChangedEventManager.RemoveListener(incc, _changedHandler);
            }
        }

        #endregion

        /// <summary>
        /// 当<see cref="AssociatedObject"/>对象加载后调用。
        /// 附加时不会立即为<see cref="AssociatedObject"/>生成列，
        /// <see cref="AssociatedObject"/>加载后才会生成列。
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // 为目标对象生成列。
            InsertColumns(0, Columns);

            var incc = Columns as INotifyCollectionChanged;
            if (incc != null)
            {
                // Loaded can fire again after an unload, so the listener is removed first to avoid
                // a second subscription. On such a repeat, InsertColumns likewise skips items
                // whose columns already exist.
                CollectionChangedEventManager.RemoveListener(incc, _changedHandler);
                CollectionChangedEventManager.AddListener(incc, _changedHandler);
            }
        }

        /// <summary>
        /// 当<see cref="AssociatedObject"/>对象卸载后调用，清除动态生成的列。
        /// </summary>
        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            // 清除自动生成的列。
            RemoveColumns(Columns);

            // From here on, changes to the collection go unseen until the next Loaded rebuilds the
            // columns.
            var incc = Columns as INotifyCollectionChanged;
            if (incc != null)
            {
                CollectionChangedEventManager.RemoveListener(incc, _changedHandler);
            }
        }

        /// <summary>
        /// 向<see cref="AssociatedObject"/>中添加新列。
        /// </summary>
        private void InsertColumns(int startIndex, IEnumerable columns)
        {
            // A null source adds nothing.
            if (columns == null)
            {
                return;
            }

            int dynamicStartIndex = GetDynamicStartIndex();
            // startIndex is a position in the item collection, and it is offset by the first
            // dynamic column's index. For example, with two ordinary columns followed by dynamic
            // ones, an item added at index 3 is inserted at grid position 2 + 3 = 5.
            int insertedCount = startIndex + dynamicStartIndex;

            foreach (var column in columns)
            {
                // 检查<see cref="DataGrid"/>中是否已经存在对应的列。
                if (!ExistsColumn(column))
                {
                    // The item itself becomes the header, which ExistsColumn and RemoveColumns
                    // later compare against. The template and style values are read at this
                    // moment.
                    var dynamicClomn = new DynamicBindingDataGridColumn
                    {
                        Header = column,
                        HeaderTemplate = HeaderTemplate,
                        CellTemplate = CellTemplate,
                        CellEditingTemplate = CellEditingTemplate,
                        CellStyle = CellStyle
                    };

                    // The counter advances only for items that are actually inserted, so skipped
                    // items leave no gap between the columns that are added.
                    AssociatedObject.Columns.Insert(insertedCount++, dynamicClomn);
                }
            }
        }

        /// <summary>
        /// 获取<see cref="AssociatedObject"/>中动态添加的列的起始索引。
        /// 非动态生成的列应该在所有动态生成的列的左侧。
        /// </summary>
        private int GetDynamicStartIndex()
        {
            // Holds the first DynamicBindingDataGridColumn in the grid, whose index marks where
            // the dynamic block starts.
            var lastStaticColumn = AssociatedObject.Columns.FirstOrDefault(t => t is DynamicBindingDataGridColumn);
            if (lastStaticColumn == null)
            {
                // With no dynamic columns yet, the block starts after every existing column, so an
                // empty grid gives 0.
                return AssociatedObject.Columns.Count;
            }

            return AssociatedObject.Columns.IndexOf(lastStaticColumn);
        }

        /// <summary>
        /// 从<see cref="AssociatedObject"/>删除指定的列。
        /// </summary>
        private void RemoveColumns(IEnumerable columns)
        {
            if (columns == null)
            {
                return;
            }

            foreach (var column in columns)
            {
                // SingleOrDefault expects at most one column per header, and an item with no
                // matching column is ignored.
                var columnToRemove = AssociatedObject.Columns.SingleOrDefault(x => Equals(x.Header, column));
                if (columnToRemove != null)
                {
                    AssociatedObject.Columns.Remove(columnToRemove);
                }
            }
        }

        /// <summary>
        /// 检查指定的对象是否已经存在于<see cref="DataGrid"/>中。
        /// </summary>
        private bool ExistsColumn(object column)
        {
            // Uses Equals on Header, so an equal but distinct value counts as an existing
            // column.
            return AssociatedObject.Columns.Any(t => Equals(t.Header, column));
        }

        #region 类:CollectionChangedHandler

        /// <summary>
        /// Receives collection change events from CollectionChangedEventManager and turns each
        /// change into column edits on the owning behavior.
        /// </summary>
        private class CollectionChangedHandler : IWeakEventListener
        {
            private readonly DynamicDataGridColumnsBehavior _behavior;

            public CollectionChangedHandler([NotNull] DynamicDataGridColumnsBehavior behavior)
            {

                if (behavior == null)
                {
                    throw new ArgumentNullException("behavior");
                }

                _behavior = behavior;
            }

            public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                // Only events delivered by CollectionChangedEventManager are handled and answered
                // with true; any other manager gets false.
                if (managerType == typeof(CollectionChangedEventManager))
                {
                    OnColumnsSourceChanged(e as NotifyCollectionChangedEventArgs);
                    return true;
                }

                return false;
            }

            private void OnColumnsSourceChanged(NotifyCollectionChangedEventArgs e)
            {
                // Changes that arrive while the grid is not loaded are ignored; the next Loaded
                // inserts whatever is then missing.
                if (!_behavior.AssociatedObject.IsLoaded)
                {
                    return;
                }

                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // NewStartingIndex is the item's position in the source, and InsertColumns
                        // offsets it past the ordinary columns.
                        _behavior.InsertColumns(e.NewStartingIndex, e.NewItems);
                        break;
                    case NotifyCollectionChangedAction.Move:
                        // Move is handled as a removal followed by an insertion at the new index.
                        _behavior.RemoveColumns(e.OldItems);
                        _behavior.InsertColumns(e.NewStartingIndex, e.NewItems);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        _behavior.RemoveColumns(e.OldItems);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        _behavior.RemoveColumns(e.OldItems);
                        _behavior.InsertColumns(e.NewStartingIndex, e.NewItems);
                        break;
                    // A Reset carries no item lists, so every dynamic column is dropped and the
                    // whole source is inserted again from index 0.
                    case NotifyCollectionChangedAction.Reset:
                        // ToArray copies the matches first, because removing from Columns while
                        // the live query enumerates it would fail.
                        foreach (var column in _behavior.AssociatedObject.Columns.Where(t => t is DynamicBindingDataGridColumn).ToArray())
                        {
                            _behavior.AssociatedObject.Columns.Remove(column);
                        }

                        _behavior.InsertColumns(0, _behavior.Columns);
                        break;
                }
            }
        }

        #endregion
    }
}
