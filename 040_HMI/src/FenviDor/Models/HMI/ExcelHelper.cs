/*
 * Loads a spreadsheet file, opened read-only, into an NPOI workbook, choosing the reader from the
 * extension text in the path.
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
        public static IWorkbook GetWorkbook(string path)
        {
            //创建Workbook
            IWorkbook wk      = null;
            
            using(var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // The .xlsx test must come first because ".xls" also matches it; a path containing
                // neither returns null.
                if(path.IndexOf(".xlsx", StringComparison.Ordinal) > 0) // 2007
                    wk = new XSSFWorkbook(stream);
                else if(path.IndexOf(".xls", StringComparison.Ordinal) > 0) // 2003
                    wk = new HSSFWorkbook(stream);
            }
            
            return wk;
        }
    }
}
