/*
 * Moves the DataGrid's selection to another cell when a configured key is pressed, using attached
 * properties set on the grid. When IsEnabled is true, PreviewKeyDown is handled. If the key
 * matches Key, and ModifierKeys if it is set, the handler takes the current row and column indexes
 * and adds RowFocusOffset and ColumnFocusOffset, wrapping past either end. GetRow and GetCell then
 * get the target containers, scrolling them into view when virtualization has not created them
 * yet. The target row is selected while SelectionMode is temporarily Single. In template columns,
 * focus goes to a descendant marked with IsCellFocus, or else to the cell. The key is marked
 * handled, so the grid's own KeyDown handling of it does not run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;


namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    using DG = DataGrid;
    using DGC = DataGridCell;
    using DGR = DataGridRow;
    using DGS = DataGridSelectionMode;

    /// <summary>
    /// データグリッドのキー入力時のフォーカス移動の機能を提供します。
    /// </summary>
    public class DataGridKeyDownMoveFocusBehavior
    {
        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// フォーカス移動のキーを示す列挙値、あるいはその値を設定します。
        /// </summary>
        public static readonly DependencyProperty KeyProperty =
            DependencyProperty.RegisterAttached("Key", typeof(Key), typeof(DataGridKeyDownMoveFocusBehavior), new UIPropertyMetadata(Key.Return));

        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// フォーカス移動のキーを伴う修飾キーを示す列挙値、あるいはその値を設定します。
        /// </summary>
        public static readonly DependencyProperty ModifierKeysProperty =
            DependencyProperty.RegisterAttached("ModifierKeys", typeof(ModifierKeys?), typeof(DataGridKeyDownMoveFocusBehavior), new UIPropertyMetadata(null));

        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// 行のフォーカス移動量、あるいはその値を設定します。
        /// </summary>
        public static readonly DependencyProperty RowFocusOffsetProperty =
            DependencyProperty.RegisterAttached("RowFocusOffset", typeof(int), typeof(DataGridKeyDownMoveFocusBehavior), new UIPropertyMetadata(1));

        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// 列のフォーカス移動量、あるいはその値を設定します。
        /// </summary>
        public static readonly DependencyProperty  ColumnFocusOffsetProperty =
            DependencyProperty.RegisterAttached("ColumnFocusOffset", typeof(int), typeof(DataGridKeyDownMoveFocusBehavior), new UIPropertyMetadata(0));

        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// セルにフォーカスを移動するかどうかを示す値、あるいはその値を設定します。
        /// </summary>
        public static readonly DependencyProperty IsCellFocusProperty =
            DependencyProperty.RegisterAttached("IsCellFocus", typeof(bool), typeof(DataGridKeyDownMoveFocusBehavior), new UIPropertyMetadata(false));

        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// キー入力時のフォーカス移動が自動実行されるかどうかを示す値、あるいはその値を設定します。
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(DataGridKeyDownMoveFocusBehavior), new UIPropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>
        /// フォーカス移動のキーを示す列挙値を取得します。
        /// </summary>
        /// <param name="obj">取得元となるオブジェクト。</param>
        /// <returns>キー入力時のフォーカス移動のキーを示す列挙値。</returns>
        public static Key GetKey(DependencyObject obj)
        {
            return (Key)obj.GetValue(KeyProperty);
        }

        /// <summary>
        /// フォーカス移動のキーを示す列挙値を設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">フォーカス移動のキーを示す列挙値。</param>
        public static void SetKey(DependencyObject obj, Key value)
        {
            obj.SetValue(KeyProperty, value);
        }

        /// <summary>
        /// フォーカス移動のキーを伴う修飾キーを示す列挙値を取得します。
        /// </summary>
        /// <param name="obj">取得元となるオブジェクト。</param>
        /// <returns>フォーカス移動のキーを伴う修飾キーを示す列挙値。</returns>
        public static ModifierKeys? GetModifierKeys(DependencyObject obj)
        {
            return (ModifierKeys?)obj.GetValue(ModifierKeysProperty);
        }

        /// <summary>
        /// フォーカス移動のキーを伴う修飾キーを示す列挙値を設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">フォーカス移動のキーを伴う修飾キーを示す列挙値。</param>
        public static void SetModifierKeys(DependencyObject obj, ModifierKeys? value)
        {
            obj.SetValue(ModifierKeysProperty, value);
        }

        /// <summary>
        /// 行のフォーカス移動量を取得します。
        /// </summary>
        /// <param name="obj">取得元となるオブジェクト。</param>
        /// <returns>行のフォーカス移動量。</returns>
        public static int GetRowFocusOffset(DependencyObject obj)
        {
            return (int)obj.GetValue(RowFocusOffsetProperty);
        }

        /// <summary>
        /// 行のフォーカス移動量を設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">行のフォーカス移動量。負の値を指定すると上に移動します。</param>
        public static void SetRowFocusOffset(DependencyObject obj, int value)
        {
            obj.SetValue(RowFocusOffsetProperty, value);
        }

        /// <summary>
        /// 列のフォーカス移動量を取得します。
        /// </summary>
        /// <param name="obj">取得元となるオブジェクト。</param>
        /// <returns>列のフォーカス移動量。</returns>
        public static int GetColumnFocusOffset(DependencyObject obj)
        {
            return (int)obj.GetValue(ColumnFocusOffsetProperty);
        }

        /// <summary>
        /// 列のフォーカス移動量を設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">列のフォーカス移動量。負の値を指定すると左に移動します。</param>
        public static void SetColumnFocusOffset(DependencyObject obj, int value)
        {
            obj.SetValue(ColumnFocusOffsetProperty, value);
        }

        /// <summary>
        /// セルにフォーカスを移動するかどうかを示す値を取得します。
        /// </summary>
        /// <param name="obj">取得元となるオブジェクト。</param>
        /// <returns>
        /// セルにフォーカスを移動する時は true。それ以外の場合は false。
        /// </returns>
        public static bool GetIsCellFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsCellFocusProperty);
        }

        /// <summary>
        /// セルにフォーカスを移動するかどうかを示す値を設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">
        /// セルにフォーカスを移動する時は true。それ以外の場合は false。
        /// </param>
        public static void SetIsCellFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(IsCellFocusProperty, value);
        }

        /// <summary>
        /// キー入力時のフォーカス移動が自動実行されるかどうかを示す値を取得します。
        /// </summary>
        /// <param name="obj">取得元となるオブジェクト。</param>
        /// <returns>キー入力時のフォーカス移動が自動実行する時は true。それ以外の場合は false。</returns>
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// キー入力時のフォーカス移動が自動実行されるかどうかを示す値を設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">
        /// キー入力時のフォーカス移動が自動実行する時は true。それ以外の場合は false。
        /// </param>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// <see cref="IsEnabledProperty" /> の値が変わった時に実行する処理を定義します。
        /// </summary>
        /// <param name="d">イベントが発生したオブジェクト。</param>
        /// <param name="e">イベントの情報。</param>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only DataGrid targets are supported. Setting the property on any other element has
            // no effect.
            var dg = d as DG;
            if (dg == null) return;

            if (true.Equals(e.NewValue))
            {
                // Removing the handler before adding it keeps at most one subscription per grid,
                // even if the value is set to true more than once.
                dg.PreviewKeyDown -= dg_PreviewKeyDown;
                dg.PreviewKeyDown += dg_PreviewKeyDown;
            }
            else
            {
                dg.PreviewKeyDown -= dg_PreviewKeyDown;
            }
        }

        /// <summary>
        /// 親要素から再帰的に子要素を探索し、指定された型の最初の子要素を返します。見つからない場合は null を返します。
        /// </summary>
        /// <typeparam name="T">探索する子要素の型。</typeparam>
        /// <param name="parent">探索対象となる親要素。</param>
        /// <returns>指定した型に合致する最初の子要素。見つからない場合は null。</returns>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Searches depth first in pre-order: each child is tested before its descendants, and
            // its descendants before its later siblings. The result is null if nothing matches or
            // the parent has no children.
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                var v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    // A child that is not of type T is searched recursively, so matches at any
                    // depth are found.
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// 指定された位置にあるデータグリッドの行を取得します。該当する行が存在しない場合は null を返します。
        /// </summary>
        /// <param name="dg">探索対象となるデータグリッド。</param>
        /// <param name="index">探索する行の位置。</param>
        /// <returns>指定された位置にあるデータグリッドの行。該当する行がない場合は null。</returns>
        public static DataGridRow GetRow(DG dg, int index)
        {
            // ContainerFromIndex returns null for rows that virtualization has not created yet.
            var row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // Layout is updated and the item is scrolled into view so that its row container
                // gets created, and then the lookup is tried again. The row can still be null
                // after this.
                dg.UpdateLayout();
                dg.ScrollIntoView(dg.Items[index]);
                row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// 指定された位置にあるデータグリッドのセルを取得します。該当するセルが存在しない場合は内部に null を格納して null を返します。
        /// </summary>
        /// <param name="dg">探索対象となるデータグリッド。</param>
        /// <param name="row">探索する行の位置。</param>
        /// <param name="column">探索するセルの位置。</param>
        /// <param name="dgr">探索した行</param>
        /// <returns>指定された位置にあるデータグリッドのセル。該当するセルがない場合は null。</returns>
        public static DataGridCell GetCell(DG dg, int row, int column, out DataGridRow dgr)
        {
            var rowContainer = GetRow(dg, row);
            if (rowContainer != null)
            {
                dgr = rowContainer;
                // The cells presenter is part of the row's template, so it may not exist until the
                // row has been laid out for the target column.
                var presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    // Scrolling to the item and the column is meant to create the presenter before
                    // the second lookup.
                    dg.ScrollIntoView(rowContainer.Item, dg.Columns[column]);
                    presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                }
                // The cell is taken by its position among the presenter's generated containers,
                // using the same column index.
                return (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }
            // The out row is null exactly when this method returns null because no row was found.
            dgr = null;
            return null;
        }

        /// <summary>
        /// 指定された親要素よりも下の階層にあり、入力値にフォーカスがある要素を再帰的に探索して返します。
        /// フォーカスのある要素がない場合は null を返します。
        /// </summary>
        /// <param name="parent">探索対象となる親要素。</param>
        /// <returns>入力値にフォーカスがある要素。見つからなかった場合は null。</returns>
        private static UIElement GetFocusChild(DependencyObject parent)
        {
            // Marking an element inside a cell template with IsCellFocus="True" makes it the focus
            // target. The search is depth first and returns the first UIElement with that flag. A
            // child that is not a UIElement is skipped together with its whole subtree.
            UIElement child = null;
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                child = VisualTreeHelper.GetChild(parent, i) as UIElement;
                if (child != null)
                {
                    if (GetIsCellFocus(child))
                    {
                        return child;
                    }
                    child = GetFocusChild(child);
                    if (child != null)
                    {
                        return child;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// データグリッドでキーを押した時に実行する処理を定義します。
        /// </summary>
        /// <param name="sender">イベントが発生したオブジェクト。</param>
        /// <param name="e">イベントの情報。</param>
        private static void dg_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The handler is only attached to DataGrid instances in OnIsEnabledChanged, so the
            // direct cast holds.
            var dg = (DG)sender;
            var customKeyBind = GetModifierKeys(dg);
            // When ModifierKeys is set, every one of its flags must be held down, and extra
            // modifiers are also accepted: with Control set, both Ctrl+Return and
            // Ctrl+Shift+Return match. When ModifierKeys is null, the key matches with any
            // modifiers.
            if (e.Key == GetKey(dg) && ((customKeyBind.HasValue && (e.KeyboardDevice.Modifiers & customKeyBind) == customKeyBind) || !customKeyBind.HasValue))
            {
                var rowContainer = dg.ItemContainerGenerator.ContainerFromItem(dg.CurrentItem);
                // If there is no current item, or its row has not been created, the method returns
                // without setting Handled, so the grid handles the key normally.
                if (rowContainer == null) return;
                int rcount = dg.Items.Count;
                // The wrap is a single add or subtract, so the result stays in range only when the
                // offset's size is at most the row count. Example with 10 rows: index 9 with
                // offset 1 gives 10, which wraps to 0; index 0 with offset -1 gives -1, which
                // wraps to 9.
                int row = dg.ItemContainerGenerator.IndexFromContainer(rowContainer) + GetRowFocusOffset(dg);
                if (row >= rcount)
                {
                    row -= rcount;
                }
                else if (row < 0)
                {
                    row += rcount;
                }
                int ccount = dg.Columns.Count;
                // The index is the column's position in the Columns collection, not its
                // DisplayIndex. When there is no current column, IndexOf returns -1, so with the
                // default offset of 0 this wraps to the last column (ccount - 1).
                int column = dg.Columns.IndexOf(dg.CurrentColumn) + GetColumnFocusOffset(dg);
                if (column >= ccount)
                {
                    column -= ccount;
                }
                else if (column < 0)
                {
                    column += ccount;
                }
                DataGridRow dgr = null;
                var cell = GetCell(dg, row, column, out dgr);
                // The original SelectionMode is saved here and restored only after the row has
                // been selected and focus has been set.
                var orgSelectionMode = dg.SelectionMode;
                dg.SelectionMode = DGS.Single;
                // dgr is the row found by GetCell for the target index.
                dgr.IsSelected = true;
                // Only template columns get focus set explicitly here. For other column types,
                // selecting the row is the only effect.
                if (dg.Columns[column] is DataGridTemplateColumn)
                {
                    (GetFocusChild(cell) ?? cell).Focus();
                }
                dg.SelectionMode = orgSelectionMode;
                // Marking the preview event handled stops the KeyDown event from reaching the
                // grid's own handling.
                e.Handled = true;
            }
        }

        
    }
}
