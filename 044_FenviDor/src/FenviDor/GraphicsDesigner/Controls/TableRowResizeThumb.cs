/*
 * Drag handle tied to one row of a Table. It mirrors the column thumb: a null table is rejected,
 * and the table and row index are kept unchanged for whoever handles the drag. A type-keyed
 * default style supplies its look.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;

namespace FenviDor.GraphicsDesigner.Controls
{
    public class TableRowResizeThumb : Thumb
    {
        private readonly Table table;
        private readonly int index;

        static TableRowResizeThumb()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof (TableRowResizeThumb), new FrameworkPropertyMetadata(typeof (TableRowResizeThumb)));
        }

        /// <summary>
        /// The row index is not checked against the table's rows.
        /// </summary>
        public TableRowResizeThumb(Table table, int rowIndex)
        {
            if (table == null)
                throw new ArgumentNullException("table");


            this.table = table;
            this.index = rowIndex;
        }

        public Table Table
        {
            get { return table; }
        }

        public int RowIndex
        {
            get { return index; }
        }
    }
}
