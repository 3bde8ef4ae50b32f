/*
 * Writes lists of objects into NPOI sheets through reflection, and adds helpers for sheet
 * formatting and validation. ExportExcel reads the public properties of T once and writes a bold
 * header row of their localized descriptions. It then writes one row per list item, choosing each
 * cell's type from the property type name and handing the value to a second ExcelHelper. SetCombox
 * limits a column to a fixed list of values, and SetCellDisableStyle restyles a whole column.
 */
namespace FenviDor.HMI.ImportExport
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using FenviDor.Services.Fs;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using NPOI.SS.Util;

    public class ExcelHelper
    {
        public static void ExportExcel<T>([Torvoto.Annotations.NotNull] List<T> list, ISheet sheet)
            where T : class, new()
        {
            // The header loop and the data loop both index this one array, so column j always
            // matches property j.
            PropertyInfo[] m_PropertyInfo = new T().GetType().GetProperties();
            var rowHead = sheet.CreateRow(0);
            int passColumns = 0;
            for (int j = 0; j < m_PropertyInfo.Length; j++)
            {
                string description = GetDescription(m_PropertyInfo[j]);
               
                    var cell = rowHead.CreateCell(passColumns);
                    cell.SetCellValue(description);
                    cell.CellStyle = SetFontBoldStyle(sheet);
                    sheet.AutoSizeColumn(passColumns);
                    passColumns++;
                
            }

            // Row 0 holds the header, so list item k lands on row k+1, and an empty list leaves
            // only the header.
            for (int i = 1; i <= list.Count; i++)
            {
                
                int realColumnsNum = 0;
                var rowValue = sheet.CreateRow(i);
                for (int j = 0; j < m_PropertyInfo.Length; j++)
                {
                    var cell = rowValue.CreateCell(realColumnsNum, GetCellType(m_PropertyInfo[j].PropertyType.Name));
                    object objV = m_PropertyInfo[j].GetValue(list[i - 1], null);
                    // Column 1 gets the item's zero-based list index instead of its property
                    // value; for the third item, i is 3 and the cell gets 2.
                    if (realColumnsNum == 1)
                    {
                        cell.SetCellValue(i-1);
                    }
                    else
                    {
                        SetCellValue(cell, m_PropertyInfo[j].PropertyType.Name, objV);
                    }

                    realColumnsNum++;
                }
            }
        }

        public static void SetCombox(ISheet sheet, string[] array, int columnNum)
        {
            // Spans rows 1 through 65535, the last row index of an .xls sheet, so the header in
            // row 0 gets no dropdown.
            CellRangeAddressList regions = new CellRangeAddressList(1, 65535, columnNum, columnNum);

            DVConstraint constraint = DVConstraint.CreateExplicitListConstraint(array);

            HSSFDataValidation dataValidate = new HSSFDataValidation(regions, constraint);
            sheet.AddValidationData(dataValidate);
        }

        public static ICellStyle SetFontBoldStyle(ISheet sheet)
        {
            // Create Style
            ICellStyle style = sheet.Workbook.CreateCellStyle();
            // Create Font->style
            IFont font = sheet.Workbook.CreateFont();
            font.FontHeightInPoints = 10; //字体高度
            font.Boldweight = (short)FontBoldWeight.Bold;//字体加粗
            style.SetFont(font);
            return style;
        }

        public static void SetCellDisableStyle(ISheet sheet , int cellNum)
        {
            // Create Style
            ICellStyle style = sheet.Workbook.CreateCellStyle();
            // Create Font->style
            IFont font = sheet.Workbook.CreateFont();
            // One italic style is set on this column for every row from 0 to LastRowNum, the
            // header row included.
            font.Color = 63;
            font.IsItalic = true;
            style.SetFont(font);
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                sheet.GetRow(i).GetCell(cellNum).CellStyle = style;
            }
        }

        private static CellType GetCellType(string typeName)
        {
            CellType cellType;
            switch (typeName)
            {
                case "String":
                    cellType = CellType.String;
                    break;
                case "Int32":
                case "UInt32":
                case "Double":
                // Nullable`1 is the type name of every Nullable<T>, so nullable booleans or dates
                // also become numeric cells.
                case "Nullable`1":
                    cellType = CellType.Numeric;
                    break;
                case "Boolean":
                    cellType = CellType.Boolean;
                    break;
                // Any other type name, such as DateTime or an enum, falls back to a string cell.
                default:
                    cellType = CellType.String;
                    break;
            }

            return cellType;
        }

        private static void SetCellValue(ICell cell, string typeName, object value)
        {
            // A new ImportExportNew.ExcelHelper is created for each cell to write the value.
            new ImportExportNew.ExcelHelper().SetCellValue(cell, typeName, value);
        }

        private static string GetDescription(PropertyInfo property)
        {
            var attability = property.GetCustomAttributes(typeof (Torvoto.Obdetor.Commons.Windows.ResourceKeyAttribute), false);
            if(attability.Length > 0)
            {
                // The Key becomes a ${res:...} token resolved by StringParser; with Key A and
                // ExtraKey B, the header is the parse of ${res:A} followed by the parse of
                // ${res:B}.
                var firstResult = StringParser.Parse("${res:" + ((Torvoto.Obdetor.Commons.Windows.ResourceKeyAttribute)attability[0]).Key + "}");                

                var extraResult = ((Torvoto.Obdetor.Commons.Windows.ResourceKeyAttribute)attability[0]).ExtraKey;
                if(!string.IsNullOrEmpty(extraResult))
                {
                    return firstResult + StringParser.Parse("${res:" + extraResult + "}");
                    
                }

                return firstResult;
            }

            // A property without ResourceKeyAttribute uses its plain property name as the header.
            return property.Name;
        }
    }
}
