/*
 * Opens an Excel file read-only and loads it into an NPOI workbook, choosing the XSSF reader or
 * the HSSF reader from the file extension in the path.
 */
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace FenviDor.Models.HMI
{
    public class ExcelHelper
    {
        /// <summary>
        /// 获取IWorkbook对格式Excel对象
        /// </summary>
        public static IWorkbook GetWorkbook(string path)
        {
            IWorkbook workBook = null;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // ".xlsx" is tested before ".xls" because ".xls" also matches inside ".xlsx". The
                // ordinal search is case-sensitive, so "A.XLSX" matches neither and null is
                // returned.
                if (path.IndexOf(".xlsx", StringComparison.Ordinal) > 0) // 2007版本
                    workBook = new XSSFWorkbook(fs);
                else if (path.IndexOf(".xls", StringComparison.Ordinal) > 0) // 2003版本
                    workBook = new HSSFWorkbook(fs);
            }
            return workBook;
        }
    }
}
