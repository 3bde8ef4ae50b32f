/*
 * Defines three Thumb controls used as handles on a WPF design surface. RotateThumb defaults to a
 * 30 by 30 size with a rotate cursor, and a double-click opens the settings for the item its
 * adorner panel decorates. The two table thumbs only record, at construction, which table and
 * which column or row index they belong to.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using FenviDor.GraphicsDesigner.Operations;
namespace FenviDor.GraphicsDesigner.Controls
{
    public class RotateThumb : Thumb
    {
        static RotateThumb()
        {
            // Overriding the default style key makes WPF look up a theme style keyed to this type
            // instead of reusing Thumb's look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RotateThumb), new FrameworkPropertyMetadata(typeof(RotateThumb)));
            // Sets the size every RotateThumb gets unless a style or local value overrides it.
            WidthProperty.OverrideMetadata(typeof(RotateThumb), new FrameworkPropertyMetadata(30.0));
            HeightProperty.OverrideMetadata(typeof(RotateThumb), new FrameworkPropertyMetadata(30.0));
            CursorProperty.OverrideMetadata(typeof(RotateThumb), new FrameworkPropertyMetadata(CustomResources.RotateCursor));
        }
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // The double-click does nothing unless the thumb's direct parent is an AdornerPanel
            // that has an adorned item.
            var adornerPanel = this.Parent as AdornerPanel;
            if (adornerPanel != null && adornerPanel.AdornedDesignItem != null)
            {
                SettingOperation.ShowSetting(adornerPanel.AdornedDesignItem, null);
            }
        }
        /// <summary>
        /// A plain CLR property, so unlike Width or Cursor it cannot be set by a style or a
        /// binding.
        /// </summary>
        public PlacementAlignment Alignment { get; set; }
        public RotateThumb()
        {
        }
    }
    public class TableColumnResizeThumb : Thumb
    {
        public TableColumnResizeThumb(FenviDor.GraphicsDesigner.Presentation.Shapes.Table table, int columnIndex)
        {
            // A null table is rejected, but the index is stored without any range check, so
            // negative or out-of-range values are accepted.
            if (table == null)
                throw new ArgumentNullException("table");
            this.Table = table;
            this.ColumnIndex = columnIndex;
        }
        static TableColumnResizeThumb()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TableColumnResizeThumb), new FrameworkPropertyMetadata(typeof(TableColumnResizeThumb)));
        }
        /// <summary>
        /// Both properties have private setters, so each thumb stays tied to one table and one
        /// column.
        /// </summary>
        public int ColumnIndex { get; private set; }
        public FenviDor.GraphicsDesigner.Presentation.Shapes.Table Table { get; private set; }
    }
    public class TableRowResizeThumb : Thumb
    {
        public TableRowResizeThumb(FenviDor.GraphicsDesigner.Presentation.Shapes.Table table, int rowIndex)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            this.Table = table;
            this.RowIndex = rowIndex;
        }
        static TableRowResizeThumb()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TableRowResizeThumb), new FrameworkPropertyMetadata(typeof(TableRowResizeThumb)));
        }
        public FenviDor.GraphicsDesigner.Presentation.Shapes.Table Table { get; private set; }
        public int RowIndex { get; private set; }
    }
}
