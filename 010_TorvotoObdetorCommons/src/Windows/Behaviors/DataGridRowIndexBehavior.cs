/*
 * Numbers the rows of a DataGrid through two attached properties on each row container, so
 * templates can bind to them: RowIndex counts from 0 and RowIndexBeginWithOne counts from 1.
 * Turning UpdateRowIndex on creates a per-grid instance stored in the Instance property. Rows
 * receive their numbers as they are loaded, and item changes renumber the already realized rows
 * whose position may have shifted.
 */
#region

using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    /// <summary>
    ///     DataGrid中设置从0和从1为起始的列序号
    /// </summary>
    public class DataGridRowIndexBehavior
    {
        /// <summary>
        /// Zero-based position of a row, set on the row container rather than on the grid.
        /// </summary>
        public static readonly DependencyProperty RowIndexProperty = DependencyProperty.RegisterAttached(
            "RowIndex",
            typeof(int),
            typeof(DataGridRowIndexBehavior),
            new UIPropertyMetadata(0));

        /// <summary>
        /// Written as RowIndex + 1 each time this behavior sets it, for one-based display.
        /// </summary>
        public static readonly DependencyProperty RowIndexBeginWithOneProperty = DependencyProperty.RegisterAttached(
            "RowIndexBeginWithOne",
            typeof(int),
            typeof(DataGridRowIndexBehavior),
            new UIPropertyMetadata(0));

        /// <summary>
        /// Switches the behavior on or off for a DataGrid; the change callback casts the target to
        /// DataGrid.
        /// </summary>
        public static readonly DependencyProperty UpdateRowIndexProperty = DependencyProperty.RegisterAttached(
            "UpdateRowIndex",
            typeof(bool),
            typeof(DataGridRowIndexBehavior),
            new UIPropertyMetadata(false, OnUpdateRowIndexPropertyChanged));

        public static readonly DependencyProperty InstanceProperty = DependencyProperty.RegisterAttached(
            "Instance",
            typeof(DataGridRowIndexBehavior),
            typeof(DataGridRowIndexBehavior),
            new UIPropertyMetadata(null));

        private readonly DataGrid dg;

        #region Constructors

        private DataGridRowIndexBehavior(DataGrid dg)
        {
            this.dg = dg;
        }

        #endregion

        #region Properties

        #region Getter && Setter

        public static int GetRowIndex(DependencyObject obj)
        {
            return (int)obj.GetValue(RowIndexProperty);
        }

        public static void SetRowIndex(DependencyObject obj, int value)
        {
            obj.SetValue(RowIndexProperty, value);
        }

        public static int GetRowIndexBeginWithOne(DependencyObject obj)
        {
            return (int)obj.GetValue(RowIndexBeginWithOneProperty);
        }

        public static void SetRowIndexBeginWithOne(DependencyObject obj, int value)
        {
            obj.SetValue(RowIndexBeginWithOneProperty, value);
        }

        public static bool GetUpdateRowIndex(DependencyObject obj)
        {
            return (bool)obj.GetValue(UpdateRowIndexProperty);
        }

        public static void SetUpdateRowIndex(DependencyObject obj, bool value)
        {
            obj.SetValue(UpdateRowIndexProperty, value);
        }

        public static DataGridRowIndexBehavior GetInstance(DependencyObject obj)
        {
            return (DataGridRowIndexBehavior)obj.GetValue(InstanceProperty);
        }

        public static void SetInstance(DependencyObject obj, DataGridRowIndexBehavior value)
        {
            obj.SetValue(InstanceProperty, value);
        }

        #endregion

        #endregion

        #region Methods

        private static void OnUpdateRowIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = (DataGrid)d;

            if ((bool)e.NewValue)
            {
                var instance = new DataGridRowIndexBehavior(dataGrid);
                instance.Hook();
                SetInstance(dataGrid, instance);
            }
            else
            {
                GetInstance(dataGrid).Unhook();
                SetInstance(dataGrid, null);
            }
        }

        private void Hook()
        {
            // LoadingRow reaches rows as they are created for display, which the item change
            // handler cannot number because they have no container yet.
            dg.ItemContainerGenerator.ItemsChanged += ItemContainerGenerator_ItemsChanged;
            dg.LoadingRow += OnDataGridLoadingRow;
        }

        private void Unhook()
        {
            dg.ItemContainerGenerator.ItemsChanged -= ItemContainerGenerator_ItemsChanged;
        }

        private void ItemContainerGenerator_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Move:
                    // A move shifts every row between the two positions, so that whole range is renumbered.
                    int oldIndex = e.OldPosition.Index + e.OldPosition.Offset;
                    // Both positions are taken as Index + Offset; for a move from 7 to 2, rows 2
                    // through 7 are renumbered.
                    int newIndex = e.Position.Index + e.Position.Offset;
                    for (int i = Math.Min(oldIndex, newIndex); i <= Math.Max(oldIndex, newIndex); i++)
                    {
                        UpdateRowIndex(i);
                    }
                    break;
                // Every row from the change position to the end shifts by one. Example: removing
                // item 3 from 10 leaves 9 items and renumbers rows 3 to 8.
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                    for (int i = e.Position.Index + e.Position.Offset; i < dg.Items.Count; i++)
                    {
                        UpdateRowIndex(i);
                    }
                    break;
                // A replacement keeps every other row in place, so only the replaced row is
                // renumbered.
                case NotifyCollectionChangedAction.Replace:
                    UpdateRowIndex(e.Position);
                    break;
                // Reset and any other action renumber every item, since the shifted positions
                // cannot be inferred.
                default:
                    for (int i = 0; i < dg.Items.Count; i++)
                    {
                        UpdateRowIndex(i);
                    }
                    break;
            }
        }

        private void UpdateRowIndex(GeneratorPosition pos)
        {
            int rowIndex = pos.Index + pos.Offset;
            UpdateRowIndex(rowIndex);
        }

        /// <summary>
        /// ContainerFromIndex returns null for rows without a generated container, for instance
        /// rows virtualized out of view. Those rows are skipped here and numbered by
        /// OnDataGridLoadingRow when they are created. SetCurrentValue keeps any binding on the
        /// properties in place.
        /// </summary>
        private void UpdateRowIndex(int rowIndex)
        {
            DependencyObject item = dg.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (item != null)
            {
                item.SetCurrentValue(RowIndexProperty, rowIndex);
                item.SetCurrentValue(RowIndexBeginWithOneProperty, rowIndex + 1);
            }
        }

        /// <summary>
        /// GetIndex gives the row's current position among the items, so a newly loaded row gets
        /// its number without waiting for an item change.
        /// </summary>
        private static void OnDataGridLoadingRow(object sender, DataGridRowEventArgs e)
        {
            int rowIndex = e.Row.GetIndex();
            e.Row.SetCurrentValue(RowIndexProperty, rowIndex);
            e.Row.SetCurrentValue(RowIndexBeginWithOneProperty, rowIndex + 1);
        }

        #endregion
    }
}
