/*
 * Writes typed values and styled headers into NPOI HSSF (.xls) sheets. GetCellType and
 * SetCellValue switch on the same CLR type names as given by Type.Name, so a column's cell type
 * and its written values agree. Every style method creates a new ICellStyle, and some a new font,
 * in the workbook on each call; merged title cells pair AddMergedRegion with these styles, while
 * SetCombox and SetCellDisableStyle act on whole column ranges.
 */
using System;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using FenviDor.HMIWizard.Configurations;
using NPOI.SS.Util;
using FenviDor.Hmi.Configurations;

namespace FenviDor.HMI.ImportExportNew
{
    public class ExcelHelper
    {
        /// <summary>
        /// Any Nullable&lt;T&gt; has the Type.Name "Nullable`1" whatever T is and is treated as
        /// numeric; unknown names become String.
        /// </summary>
        public CellType GetCellType(string typeName)
        {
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
        /// Writes text into a new cell at cellNum with a freshly created 10-point bold style.
        /// </summary>
        public void CreatFontBoldCell(IRow row, int cellNum, string content)
        {
            var cell = row.CreateCell(cellNum);
            cell.SetCellValue(content);
            var fontStyle = GetFontBoldStyle(row.Sheet);
            cell.CellStyle = fontStyle;
        }

        public ICellStyle GetWrapTextStyle(ISheet sheet)
        {
            var cs = sheet.Workbook.CreateCellStyle();
            cs.VerticalAlignment = VerticalAlignment.Center;
            cs.WrapText = true;
            return cs;
        }
        public ICellStyle GetCenterTextStyle(ISheet sheet)
        {
            var cs = sheet.Workbook.CreateCellStyle();
            cs.VerticalAlignment = VerticalAlignment.Center;
            return cs;
        }

        /// <summary>
        /// isConbineTitle only turns the font white, for use on the filled backgrounds of merged
        /// titles.
        /// </summary>
        public ICellStyle GetFontBoldStyle(ISheet sheet, bool isConbineTitle = false)
        {
            var cs = sheet.Workbook.CreateCellStyle();
            var font = sheet.Workbook.CreateFont();
            font.FontHeightInPoints = 10;
            font.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
            if (isConbineTitle)
            {
                font.Color = HSSFColor.White.Index;
            }
            cs.VerticalAlignment = VerticalAlignment.Center;
            cs.SetFont(font);
            return cs;
        }

        public void SetCellValue(ICell cell, string typeName, object value)
        {
            // Null values, including empty nullables, are written as an empty string.
            if (value == null)
            {
                cell.SetCellValue("");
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
                    cell.SetCellValue(Convert.ToDouble(value));
                    break;
                case "Nullable`1":
                    if (value is DateTime)
                    {
                        cell.SetCellValue((DateTime)value);
                    }
                    else
                    {
                        cell.SetCellValue(value is char ? Convert.ToInt32(value) : Convert.ToDouble(value));
                    }
                    break;
                case "Boolean":
                    cell.SetCellValue(Convert.ToBoolean(value));
                    break;
                default:
                    cell.SetCellValue(value.ToString());
                    break;
            }
        }
        /// <summary>
        /// Applies one shared grey italic style to column cellNum from rowNum through LastRowNum;
        /// every row in that range must exist and have that cell, or GetRow or GetCell yields null
        /// and the assignment throws.
        /// </summary>
        public void SetCellDisableStyle(ISheet sheet, int cellNum, int rowNum)
        {
            var cs = sheet.Workbook.CreateCellStyle();
            var font = sheet.Workbook.CreateFont();
            font.Color = HSSFColor.Grey80Percent.Index;
            font.IsItalic = true;
            cs.SetFont(font);
            for (var rowIndex = rowNum; rowIndex <= sheet.LastRowNum; rowIndex++)
            {
                sheet.GetRow(rowIndex).GetCell(cellNum).CellStyle = cs;
            }
        }

        public void SetCombox(ISheet sheet, string[] array, int columnNum, int rowNum)
        {
            // The range runs to row index 65535, the last row of the .xls format, so the list
            // applies to every row from rowNum down.
            CellRangeAddressList regions = new CellRangeAddressList(rowNum, 65535, columnNum, columnNum);
            DVConstraint constraint = DVConstraint.CreateExplicitListConstraint(array);
            HSSFDataValidation dataValidate = new HSSFDataValidation(regions, constraint);
            sheet.AddValidationData(dataValidate);
        }
        /// <summary>
        /// Merges columns cellNum through cellNum + cellLength - 1 on row rowNum, e.g. cellNum 2
        /// and cellLength 3 span columns 2 to 4; rowNum must be this row's index. flag picks a blue
        /// fill over light orange.
        /// </summary>
        public void SetCombineTitle(IRow row, int cellNum, int cellLength, string content, int rowNum, bool flag = false)
        {
            var cell = row.CreateCell(cellNum);
            cell.SetCellValue(content);
            row.Sheet.AddMergedRegion(new CellRangeAddress(rowNum, rowNum, cellNum, cellNum + cellLength - 1));
            cell.CellStyle = GetCellCombineStyle(row.Sheet, flag);
        }

        /// <summary>
        /// Vertical counterpart: merges rows rowNum through rowNum + rowLength - 1 in one column,
        /// with a centered bold style and no fill.
        /// </summary>
        public void SetCombineTitle(IRow row, int cellNum, int rowNum, int rowLength, string content)
        {
            var cell = row.CreateCell(cellNum);
            cell.SetCellValue(content);
            row.Sheet.AddMergedRegion(new CellRangeAddress(rowNum, rowNum + rowLength - 1, cellNum, cellNum));
            cell.CellStyle = GetCellCombineStyle(row.Sheet);
        }

        private ICellStyle GetCellCombineStyle(ISheet sheet, bool flag)
        {
            var cs = GetFontBoldStyle(sheet, true);
            cs.Alignment = HorizontalAlignment.Center;
            cs.FillPattern = FillPattern.SolidForeground;
            cs.FillForegroundColor = flag ? HSSFColor.Blue.Index : HSSFColor.LightOrange.Index;
            return cs;
        }

        private ICellStyle GetCellCombineStyle(ISheet sheet)
        {
            var cs = GetFontBoldStyle(sheet);
            cs.Alignment = HorizontalAlignment.Center;
            cs.VerticalAlignment = VerticalAlignment.Center;
            return cs;
        }
    }
}
