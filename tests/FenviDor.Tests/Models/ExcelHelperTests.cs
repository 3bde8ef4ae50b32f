using System;
using System.IO;
using FenviDor.Models.HMI;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>The address-label import's workbook opener (040 ExcelHelper).</summary>
    public class ExcelHelperTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "models-excel-" + Guid.NewGuid().ToString("N"));

        public ExcelHelperTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Write(IWorkbook workbook, string name)
        {
            workbook.CreateSheet("Labels").CreateRow(0).CreateCell(0).SetCellValue("D100");
            var path = Path.Combine(_dir, name);
            using (var stream = File.Create(path))
            {
                workbook.Write(stream);
            }
            return path;
        }

        [Fact]
        public void AWorkbookIsReadByTheReaderOfItsExtension()
        {
            var xlsx = ExcelHelper.GetWorkbook(Write(new XSSFWorkbook(), "labels.xlsx"));
            var xls = ExcelHelper.GetWorkbook(Write(new HSSFWorkbook(), "labels.xls"));

            Assert.IsType<XSSFWorkbook>(xlsx);
            Assert.Equal("D100", xlsx.GetSheet("Labels").GetRow(0).GetCell(0).StringCellValue);
            Assert.IsType<HSSFWorkbook>(xls);
            Assert.Equal("D100", xls.GetSheet("Labels").GetRow(0).GetCell(0).StringCellValue);
        }

        [Fact]
        public void AnotherExtensionGivesNoWorkbook()
        {
            Assert.Null(ExcelHelper.GetWorkbook(Write(new HSSFWorkbook(), "labels.XLS")));
        }
    }
}
