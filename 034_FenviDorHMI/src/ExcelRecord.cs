/*
 * Helper methods on NPOI that build cells and cell styles for an exported spreadsheet. GetCellType
 * and SetCellValue choose a cell's kind and value from a CLR type name string, so both must agree
 * on the same set of names. The title helpers merge cells across a row or down a column and style
 * them through the private GetCellCombineStyle overloads, which build on GetFontBoldStyle. Each
 * style method creates a new style in the workbook on every call.
 */
using System;
using NPOI;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.Util;

namespace FenviDor.HMI
{
    public class ExcelRecord
    {
        /// <summary>
        /// 导出Excel表格生成方式
        /// </summary>
        public CellType GetCellType(string typeName)
        {
            // Names are matched the way Type.Name reports them, so a nullable of any type arrives
            // as Nullable`1 and is treated as numeric. Any unlisted name, such as DateTime, falls
            // back to String.
            switch (typeName)
            {
                case "String":
                    return CellType.String;
                case "Int32":
                case "UInt32":
                case "Double":
                case "Nullable`1":
                    return CellType.Numeric;
                case "Boolean":
                    return CellType.Boolean;
                default:
                    return CellType.String;
            }
        }

        /// <summary>
        /// 创建粗体字体格式
        /// </summary>
        public void CreatFontBoldCell(IRow row, int cellNum, string content)
        {
            ICell cell = row.CreateCell(cellNum);
            cell.SetCellValue(content);
            var fontStyle = this.GetFontBoldStyle(row.Sheet);
            cell.CellStyle = fontStyle;
        }

        /// <summary>
        /// 单元格文本换行格式化
        /// </summary>
        public ICellStyle GetWrapTextStyle(ISheet sheet)
        {
            // Each call adds a new style to the workbook, so one returned style can be reused for
            // many cells.
            var cellStyle = sheet.Workbook.CreateCellStyle();
            cellStyle.VerticalAlignment = VerticalAlignment.Center;
            cellStyle.WrapText = true;
            return cellStyle;
        }

        /// <summary>
        /// 单元格文本居中格式化
        /// </summary>
        public ICellStyle GetCenterTextStyle(ISheet sheet)
        {
            var cellStyle = sheet.Workbook.CreateCellStyle();
            cellStyle.VerticalAlignment = VerticalAlignment.Center;
            return cellStyle;
        }

        /// <summary>
        /// 单元格设置粗体字体格式化
        /// </summary>
        public ICellStyle GetFontBoldStyle(ISheet sheet, bool isConbineTitle = false)
        {
            var cellStyle = sheet.Workbook.CreateCellStyle();
            var font = sheet.Workbook.CreateFont();
            // The font is bold and 10 points. For combined titles it is white, so the text stays
            // readable on the coloured fill set in GetCellCombineStyle.
            font.FontHeightInPoints = 10;
            font.Boldweight = (short)FontBoldWeight.Bold;
            if (isConbineTitle)
            {
                font.Color = IndexedColors.White.Index;
            }

            cellStyle.SetFont(font);
            return cellStyle;
        }

        /// <summary>
        /// 填充表格
        /// </summary>
        public void SetCellValue(ICell cell, string typeName, object value)
        {
            // A null value becomes an empty string cell, whatever the type name.
            if (value == null)
            {
                cell.SetCellValue(string.Empty);
                return;
            }

            switch (typeName)
            {
                case "String":
                    cell.SetCellValue(value.ToString());
                    break;
                case "Int32":
                case "UInt32":
                case "Double":
                    // Converts to Double, so fractions and the full UInt32 range are kept.
                    cell.SetCellValue(System.Convert.ToDouble(value));
                    break;
                case "Nullable`1":
                    // Nullable`1 covers any wrapped type. A DateTime is written as a date, a char
                    // is written as its character code ('A' becomes 65), and anything else must
                    // convert to double or Convert throws.
                    if (value is DateTime)
                    {
                        cell.SetCellValue((DateTime)value);
                    }
                    else
                    {
                        cell.SetCellValue(value is char ? System.Convert.ToInt32(value) : System.Convert.ToDouble(value));
                    }
                    break;
                case "Boolean":
                    cell.SetCellValue(System.Convert.ToBoolean(value));
                    break;
                default:
                    cell.SetCellValue(value.ToString());
                    break;
            }
        }

        /// <summary>
        /// 创建特殊格式，主要的枚举类型和数据类型进行区分,带斜体显示
        /// </summary>
        /// <param name="cellNum">列数</param>
        /// <param name="rowNum">行数</param>
        public void SetCellDisableStyle(ISheet sheet, int cellNum, int rowNum)
        {
            var cellStyle = sheet.Workbook.CreateCellStyle();
            var fontStyle = sheet.Workbook.CreateFont();
            // The font is 80 percent grey and italic, and one style is shared by every cell in the
            // column.
            fontStyle.Color = NPOI.HSSF.Util.HSSFColor.Grey80Percent.Index;
            fontStyle.IsItalic = true;
            cellStyle.SetFont(fontStyle);
            // The loop walks from rowNum to the sheet's last row. Every row in that range must
            // exist and have a cell at cellNum, because the GetRow and GetCell results are used
            // without a null check.
            for (int i = rowNum; i <= sheet.LastRowNum; ++i)
            {
                sheet.GetRow(i).GetCell(cellNum).CellStyle = cellStyle;
            }
        }

        /// <summary>
        /// 创建该元素内属性下拉框功能
        /// </summary>
        public void SetCombox(ISheet sheet, string[] array, int columnNum, int rowNum)
        {
            // The dropdown list covers column columnNum from rowNum down to row index 65535, the
            // last row of the .xls format whose HSSF validation classes are used here.
            var constraint = new CellRangeAddressList(rowNum, 65535, columnNum, columnNum);
            var dvConstraint = NPOI.HSSF.UserModel.DVConstraint.CreateExplicitListConstraint(array);
            var dataValidate = new HSSFDataValidation(constraint, dvConstraint);
            sheet.AddValidationData(dataValidate);
        }

        /// <summary>
        /// 报警信息统一结构的表头组合
        /// </summary>
        public void SetCombineTitle(IRow row, int cellNum, int cellLength, string content, int rowNum, bool flag = false)
        {
            // rowNum must be the index of row, because the merge is built from it. The merge spans
            // cellLength columns: cellNum 2 with cellLength 3 merges columns 2 to 4 of that row.
            var cell = row.CreateCell(cellNum);
            cell.SetCellValue(content);
            row.Sheet.AddMergedRegion(new CellRangeAddress(rowNum, rowNum, cellNum, cellNum + cellLength - 1));
            // flag picks a blue fill; otherwise the fill is light orange.
            cell.CellStyle = this.GetCellCombineStyle(row.Sheet, flag);
        }

        /// <summary>
        /// 设置表头组合
        /// </summary>
        public void SetCombineTitle(IRow row, int cellNum, int rowNum, int rowLength, string content)
        {
            var cell = row.CreateCell(cellNum);
            cell.SetCellValue(content);
            // This overload merges downward instead: rowNum 0 with rowLength 2 joins rows 0 and 1
            // in column cellNum.
            row.Sheet.AddMergedRegion(new CellRangeAddress(rowNum, rowNum + rowLength - 1, cellNum, cellNum));
            cell.CellStyle = this.GetCellCombineStyle(row.Sheet);
        }

        /// <summary>
        /// 组合单元格的格式样式1
        /// </summary>
        private ICellStyle GetCellCombineStyle(ISheet sheet, bool flag)
        {
            // Starts from the white bold font and adds centred text on a solid fill.
            var cellStyle = this.GetFontBoldStyle(sheet, true);
            cellStyle.Alignment = HorizontalAlignment.Center;
            cellStyle.FillPattern = FillPattern.SolidForeground;
            cellStyle.FillForegroundColor = flag ? HSSFColor.Blue.Index : HSSFColor.LightOrange.Index;
            return cellStyle;
        }

        /// <summary>
        /// 组合单元格的格式样式2
        /// </summary>
        private ICellStyle GetCellCombineStyle(ISheet sheet)
        {
            // Plain bold text centred both ways, with no fill, used for the vertical merges.
            var cellStyle = this.GetFontBoldStyle(sheet);
            cellStyle.Alignment = HorizontalAlignment.Center;
            cellStyle.VerticalAlignment = VerticalAlignment.Center;
            return cellStyle;
        }
    }
}
