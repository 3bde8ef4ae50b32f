using System;
using FenviDor.Hmi.Address;
using FenviDor.HMI.ImportExportNew;
using NPOI.HSSF.UserModel;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>058's alarm-and-event Excel export offers the address kinds as a drop-down list of a column.</summary>
    public class AlarmAndEventExportTests
    {
        [Fact]
        public void TheAddressKindsFitAnExcelDropDownList()
        {
            var sheet = new HSSFWorkbook().CreateSheet("Alarms");

            new ExcelHelper().SetCombox(sheet, Enum.GetNames(typeof(AddressType)), 5, 4);

            Assert.Single(sheet.GetDataValidations());
        }

        [Fact]
        public void AFractionalTriggerValueIsExportedAsIs()
        {
            var cell = new HSSFWorkbook().CreateSheet("Alarms").CreateRow(0).CreateCell(0);

            new ExcelHelper().SetCellValue(cell, "Double", 2.5);

            Assert.Equal(2.5, cell.NumericCellValue);
        }
    }
}
