/*
 * Holds a table control's general settings and copies them field by field to and from
 * TableNormalInfoDto. The settings cover position, background, border and split-line style, row
 * and column counts, selection behaviour, a unit address and custom sizes. Load and Save mirror
 * each other: enum values go through FromDto and ToDto, and the nested position and address use
 * their own models. The row-height and column-width getters either split the table's current
 * Position size evenly, when EquleHeight or EquleWidth is set, or parse the stored custom size
 * strings. The static averaging helpers derive each size as the gap between cumulative boundaries,
 * each computed directly from the table size.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Graphicses.Table.Normal
{
    /// <summary>
    /// 图形设计器表格控件通用信息的创建、修改模型类。
    /// </summary>
    [Serializable]
    public class TableNormalModel:ModelBaseModel, ITableNormalModel
    {        
        /// <summary>
        /// 获取或设置组件位置及长宽模型类。
        /// </summary>
        public GraphicsPositionModel Position { get; set; }

        /// <summary>
        /// 获取或设置组件背景颜色。
        /// </summary>
        public string BackgroundColor { set; get; }

        #region 样式

        /// <summary>
        /// 边框样式。
        /// </summary>
        public DashStyleType OutlineBorderDashStyle { set; get; }

        /// <summary>
        /// 边框颜色。
        /// </summary>
        public string OutlineBorderColor { set; get; }

        /// <summary>
        /// 边框大小。
        /// </summary>
        public double OutlineBorderSize { set; get; }

        /// <summary>
        /// 分割线样式。
        /// </summary>
        public DashStyleType SplitlineDashStyle { set; get; }

        /// <summary>
        /// 分隔线颜色。
        /// </summary>
        public string SplitlineColor { set; get; }

        /// <summary>
        /// 分隔线大小。
        /// </summary>
        public double SplitlineSize { set; get; }

        /// <summary>
        /// 行数。
        /// </summary>
        public int RowCount { set; get; }
        /// <summary>
        /// 等高。
        /// </summary>
        public bool EquleHeight { set; get; }

        /// <summary>
        /// 存在水平分割线（显示分割线）。
        /// </summary>
        public bool HorizontalSplitLine { set; get; }

        /// <summary>
        /// 列数。
        /// </summary>
        public int ColumnCount { set; get; }
        /// <summary>
        /// 等宽。
        /// </summary>
        public bool EquleWidth { set; get; }

        /// <summary>
        /// 存在垂直分割线（显示分割线）。
        /// </summary>
        public bool VerticalSplitLine { set; get; }

        /// <summary>
        /// 是否允许选中当前控件。
        /// </summary>
        public bool CanSelected { set; get; }

        /// <summary>
        /// 控件选中后操作的类型。
        /// </summary>
        public TableSelectedType TableSelectedType { set; get; }

        /// <summary>
        /// 选中时背景色。
        /// </summary>
        public string SelectedColor { set; get; }

        /// <summary>
        /// 单位地址。
        /// </summary>
        public AddressModel UnitAddressInfo { get; set; }

        /// <summary>
        /// 自定义行高。
        /// </summary>
        public string CustomRowHeights { get; set; }

        /// <summary>
        /// 自定义列宽。
        /// </summary>
        public string CustomColumnWidths { get; set; }
        #endregion

        #region ITableNormalModel
        /// <summary>
        /// Through the interface the unit address is seen as an IWritableAddress; it is the same
        /// AddressModel instance and is null when the DTO held none.
        /// </summary>
        IWritableAddress ITableNormalModel.UnitAddressInfo { get { return UnitAddressInfo; } }
        #endregion        

        /// <summary>
        /// 从数据传输对象加载 <see cref="TableNormalModel"/> 类实例。
        /// </summary>
        /// <param name="tableNormalInfoDto">表格控件通用信息数据传输对象。</param>
        /// <returns>返回 <see cref="TableNormalModel"/> 类的实例。</returns>
        [NotNull]
        public static TableNormalModel Load(TableNormalInfoDto tableNormalInfoDto)
        {
            if (tableNormalInfoDto == null)
            {
                throw new ArgumentNullException("tableNormalInfoDto");
            }

            var model = new TableNormalModel();
            model.LoadCore(tableNormalInfoDto);
            return model;
        }

        private void LoadCore(TableNormalInfoDto tableNormalInfoDto)
        {
            // Position and UnitAddressInfo stay null when the DTO lacks them, yet the equal-size
            // getters below need Position to be set.
            if (tableNormalInfoDto.Position != null)
            {
                Position = GraphicsPositionModel.Load(tableNormalInfoDto.Position);
            }
            BackgroundColor = tableNormalInfoDto.BackgroundColor;

            OutlineBorderDashStyle = tableNormalInfoDto.OutlineBorderDashStyle.FromDto();
            OutlineBorderColor = tableNormalInfoDto.OutlineBorderColor;
            OutlineBorderSize = tableNormalInfoDto.OutlineBorderSize;
            SplitlineDashStyle = tableNormalInfoDto.SplitlineDashStyle.FromDto();
            SplitlineColor = tableNormalInfoDto.SplitlineColor;
            SplitlineSize = tableNormalInfoDto.SplitlineSize;

            RowCount = tableNormalInfoDto.RowCount;
            EquleHeight = tableNormalInfoDto.EquleHeight;
            HorizontalSplitLine = tableNormalInfoDto.HorizontalSplitLine;
            ColumnCount = tableNormalInfoDto.ColumnCount;
            EquleWidth = tableNormalInfoDto.EquleWidth;
            VerticalSplitLine = tableNormalInfoDto.VerticalSplitLine;
            CanSelected = tableNormalInfoDto.CanSelected;
            TableSelectedType = tableNormalInfoDto.TableSelectedType.FromDto();
            SelectedColor = tableNormalInfoDto.SelectedColor;

            if (tableNormalInfoDto.UnitAddressInfo != null)
            {
                UnitAddressInfo = AddressModel.Load(tableNormalInfoDto.UnitAddressInfo);
            }
            // The custom size strings are copied exactly as stored and are parsed only when sizes
            // are requested.
            CustomRowHeights = tableNormalInfoDto.CustomRowHeights;
            CustomColumnWidths = tableNormalInfoDto.CustomColumnWidths;
        }

        /// <summary>
        /// 将模型信息保存到数据传输对象中。
        /// </summary>
        /// <param name="tableNormalInfoDto">表格控件通用信息数据传输对象。</param>
        public void Save(TableNormalInfoDto tableNormalInfoDto)
        {
            if (tableNormalInfoDto == null)
            {
                throw new ArgumentNullException("tableNormalInfoDto");
            }

            // A null Position or UnitAddressInfo leaves the DTO's existing value in place rather
            // than clearing it; a missing DTO part is created first.
            if (Position != null)
            {
                if (tableNormalInfoDto.Position == null)
                {
                    tableNormalInfoDto.Position = new FenviDor.GraphicsDesign.GraphicsPositionDto();
                }
                Position.Save(tableNormalInfoDto.Position);
            }

            tableNormalInfoDto.BackgroundColor = BackgroundColor;

            tableNormalInfoDto.OutlineBorderDashStyle = OutlineBorderDashStyle.ToDto();
            tableNormalInfoDto.OutlineBorderColor = OutlineBorderColor;
            tableNormalInfoDto.OutlineBorderSize = OutlineBorderSize;
            tableNormalInfoDto.SplitlineDashStyle = SplitlineDashStyle.ToDto();
            tableNormalInfoDto.SplitlineColor = SplitlineColor;
            tableNormalInfoDto.SplitlineSize = SplitlineSize;

            tableNormalInfoDto.RowCount = RowCount;
            tableNormalInfoDto.EquleHeight = EquleHeight;
            tableNormalInfoDto.HorizontalSplitLine = HorizontalSplitLine;
            tableNormalInfoDto.ColumnCount = ColumnCount;
            tableNormalInfoDto.EquleWidth = EquleWidth;
            tableNormalInfoDto.VerticalSplitLine = VerticalSplitLine;
            tableNormalInfoDto.CanSelected = CanSelected;
            tableNormalInfoDto.TableSelectedType = TableSelectedType.ToDto();
            tableNormalInfoDto.SelectedColor = SelectedColor;

            if (UnitAddressInfo != null)
            {
                if (tableNormalInfoDto.UnitAddressInfo == null)
                {
                    tableNormalInfoDto.UnitAddressInfo = new FenviDor.Models.HMI.AddressInfoDto();
                }
                UnitAddressInfo.Save(tableNormalInfoDto.UnitAddressInfo);
            }
            tableNormalInfoDto.CustomRowHeights = CustomRowHeights;
            tableNormalInfoDto.CustomColumnWidths = CustomColumnWidths;
        }

        /// <summary>
        /// 取得列宽集合。
        /// </summary>
        public ICollection<double> GetCustomColumnWidthCollection()
        {
            // The result is a WPF DoubleCollection: one entry per column in equal mode, or one per
            // parsed number otherwise.
            return GetActualWidth();
        }

        /// <summary>
        /// 取得行高集合。
        /// </summary>
        public ICollection<double> GetCustomRowHeightCollection()
        {
            return GetActualHeight();
        }

        /// <summary>
        /// 获取列宽。
        /// </summary>
        private System.Windows.Media.DoubleCollection GetActualWidth()
        {
            // In equal mode the custom string is ignored and the widths are recomputed from
            // Position.Width on each call, so resizing the table changes them. Otherwise
            // CustomColumnWidths is parsed by DoubleCollection.Parse, which reads numbers
            // separated by spaces or commas, such as "40 60 80".
            return EquleWidth ? RefreshEquleCustomColumnWidths() : System.Windows.Media.DoubleCollection.Parse(this.CustomColumnWidths);
        }

        /// <summary>
        /// 获取行高。
        /// </summary>
        private System.Windows.Media.DoubleCollection GetActualHeight()
        {
            // Rows follow the same rule as columns: EquleHeight recomputes from Position.Height
            // and ignores CustomRowHeights.
            return EquleHeight ? RefreshEquleCustomRowHeights() : System.Windows.Media.DoubleCollection.Parse(this.CustomRowHeights);
        }

        /// <summary>
        /// 当设置了等宽的情况下，按表格当前宽度重新计算表格的列宽。
        /// </summary>
        private System.Windows.Media.DoubleCollection RefreshEquleCustomColumnWidths()
        {
            // The DoubleCollection constructor enumerates the sequence at once, so the helper's
            // argument check throws here when ColumnCount is below 1.
            return new System.Windows.Media.DoubleCollection(GetAverageColumnWidths(ColumnCount, Position.Width));
        }

        /// <summary>
        /// 当设置了等高的情况下，按表格当前高度重新计算表格的行高。
        /// </summary>
        private System.Windows.Media.DoubleCollection RefreshEquleCustomRowHeights()
        {
            return new System.Windows.Media.DoubleCollection(GetAverageRowHeights(RowCount, Position.Height));
        }

        /// <summary>
        /// 获取每一列的平均宽度。
        /// </summary>
        /// <param name="columnCount">列数。</param>
        /// <param name="tableWidth">表格宽。</param>
        /// <returns>返回列宽。</returns>
        public static IEnumerable<double> GetAverageColumnWidths(int columnCount, double tableWidth)
        {
            // Because this method is an iterator, the check runs on the first enumeration, not
            // when the method is called.
            if (columnCount < 1)
            {
                throw new ArgumentOutOfRangeException("columnCount", columnCount, "columnCount cant not < 1");
            }

            // A zero width yields an empty sequence rather than columnCount zeros.
            if (DoubleUtil.IsZero(tableWidth))
            {
                yield break;
            }

            for (int i = 0; i < columnCount; i++)
            {
                // Each width is the gap between two cumulative boundaries, and index -1 gives
                // boundary 0, so the first column starts at the left edge. For 3 columns over 100
                // the boundaries are 33.33, 66.67 and 100, each about 33.33 apart. Because every
                // boundary is computed directly, rounding does not accumulate from column to
                // column.
                yield return GetAverageColumnWidth(i, columnCount, tableWidth) - GetAverageColumnWidth(i - 1, columnCount, tableWidth);
            }
        }

        /// <summary>
        /// 获取从第一列到指定列按平均宽度计算的累计宽度。
        /// </summary>
        /// <param name="columnIndex">列的索引。</param>
        /// <param name="columnCount">列数。</param>
        /// <param name="tableWidth">表格宽。</param>
        /// <returns>返回累计宽度。</returns>
        public static double GetAverageColumnWidth(int columnIndex, int columnCount, double tableWidth)
        {
            // Index -1 is accepted because it stands for the left edge before the first column,
            // which GetAverageColumnWidths asks for.
            if (columnIndex < -1)
            {
                throw new ArgumentOutOfRangeException("columnIndex", columnIndex, "columnIndex cant not < -1");
            }

            if (columnCount < 1)
            {
                throw new ArgumentOutOfRangeException("columnCount", columnCount, "columnCount cant not < 1");
            }

            if (columnIndex >= columnCount)
            {
                throw new ArgumentOutOfRangeException("columnIndex", "columnIndex can not >= columnCount");
            }
            // The argument checks run first, so a bad index throws even when the width is zero.
            if (DoubleUtil.IsZero(tableWidth))
            {
                return 0;
            }

            // Returns the right edge of column columnIndex. For example, index 1 of 4 columns over
            // 200 gives 2 * 200 / 4 = 100, and index -1 gives 0.
            return (columnIndex + 1) * tableWidth / columnCount;
        }

        /// <summary>
        /// 获取每一行的平均高度。
        /// </summary>
        /// <param name="rowCount">行数。</param>
        /// <param name="tableHeight">表格高。</param>
        /// <returns>返回行高。</returns>
        public static IEnumerable<double> GetAverageRowHeights(int rowCount, double tableHeight)
        {
            if (rowCount < 1)
            {
                throw new ArgumentOutOfRangeException("rowCount", rowCount, "rowCount cant not < 1");
            }

            // A zero height gives an empty sequence; as with any iterator, the check above runs
            // only on first enumeration.
            if (DoubleUtil.IsZero(tableHeight))
            {
                yield break;
            }

            for (int i = 0; i < rowCount; i++)
            {
                // Heights follow the column scheme: for 4 rows over 90 the boundaries are 22.5,
                // 45, 67.5 and 90, so every row is 22.5.
                yield return GetAverageRowHeight(i, rowCount, tableHeight) - GetAverageRowHeight(i - 1, rowCount, tableHeight);
            }
        }

        /// <summary>
        /// 获取从第一行到指定行按平均高度计算的累计高度。
        /// </summary>
        /// <param name="rowIndex">行的索引。</param>
        /// <param name="rowCount">行数。</param>
        /// <param name="tableHeight">表格高。</param>
        /// <returns>返回累计高度。</returns>
        public static double GetAverageRowHeight(int rowIndex, int rowCount, double tableHeight)
        {
            // Index -1 denotes the top edge, which evaluates to 0 below.
            if (rowIndex < -1)
            {
                throw new ArgumentOutOfRangeException("rowIndex", rowIndex, "rowIndex cant not < -1");
            }

            if (rowCount < 1)
            {
                throw new ArgumentOutOfRangeException("rowCount", rowCount, "rowCount cant not < 1");
            }

            if (rowIndex >= rowCount)
            {
                throw new ArgumentOutOfRangeException("rowIndex", "rowIndex can not >= rowCount");
            }
            if (DoubleUtil.IsZero(tableHeight))
            {
                return 0;
            }

            // Returns the bottom edge of row rowIndex. For example, index 2 of 4 rows over 90
            // gives 3 * 90 / 4 = 67.5.
            return (rowIndex + 1) * tableHeight / rowCount;
        }
    }
}
