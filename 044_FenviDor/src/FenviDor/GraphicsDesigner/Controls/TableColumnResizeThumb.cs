/*
 * Drag handle tied to one column of a Table. The constructor rejects a null table and keeps the
 * table and column index as read-only values. Drag-handling code can read them to learn which
 * column to resize. Its look comes from a type-keyed default style.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Controls
{
    public class TableColumnResizeThumb : Thumb
    {
        private readonly int index;
        private readonly Table table;

        static TableColumnResizeThumb()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof (TableColumnResizeThumb), new FrameworkPropertyMetadata(typeof (TableColumnResizeThumb)));
        }

        /// <summary>
        /// The index is stored as given, with no range check against the table's columns.
        /// </summary>
        public TableColumnResizeThumb(Table table, int columnIndex)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            index = columnIndex;
            this.table = table;
        }

        public int ColumnIndex
        {
            get { return index; }
        }

        public Table Table
        {
            get { return table; }
        }
    }
}
