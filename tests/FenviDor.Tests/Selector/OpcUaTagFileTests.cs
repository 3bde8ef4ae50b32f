using System;
using System.Collections.Generic;
using System.IO;
using FenviDor.DAL;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using Xunit;

namespace FenviDor.Tests.Selector
{
    /// <summary>OPC UA client tags written to a sheet from the project's store and read back (OPCUATagManager).</summary>
    [Collection("IDE host")]
    public class OpcUaTagFileTests
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "opcua-tags-" + Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void StoredTagsExportedToASheetReadBackAsTheSameTree()
        {
            var station = new VariableTagNode("Station", "Line 1");
            station.OPCUAId = "ns=2;s=Station";
            station.SubVariableTags.Add(new VariableTagNode("Speed", "Float", null, "rpm") { OPCUAId = "ns=2;s=Station.Speed" });
            station.SubVariableTags.Add(new VariableTagNode("Name", "String", 32,
                new List<ArrayDimInfo> { new ArrayDimInfo { ArrStart = 0, ArrEnd = 9 } }, null) { OPCUAId = "ns=2;s=Station.Name" });
            var stored = new List<VariableTagNode> { station, new VariableTagNode("Run", "Boolean", null, null) { OPCUAId = "ns=2;i=7" } };
            foreach (var tag in new[] { station, station.SubVariableTags[0], station.SubVariableTags[1], stored[1] })
                tag.IsImport = true;
            var deviceId = Guid.NewGuid();
            Assert.True(DALInit.InitDBFile(_dir));
            VariableTagV2DAL.CreateTable(_dir);
            VariableTagV2DAL.InsertVariableTag(deviceId.ToString(), JsonConvert.SerializeObject(stored));
            var sheet = Path.Combine(_dir, "tags.xls");

            OPCUATagManager.Instance.ExportOPCUATagData(deviceId, sheet);

            Assert.Equal(JsonConvert.SerializeObject(stored), JsonConvert.SerializeObject(OPCUATagManager.ReadExcel(sheet)));
            OPCUATagManager.Instance.ImportOPCUATagDataFromExcel(Guid.NewGuid(), sheet);
        }

        [Fact]
        public void ARowUnderAnUnknownParentIsABadFile()
        {
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet("OPCUATag");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("Name");
            var row = sheet.CreateRow(1);
            row.CreateCell(0).SetCellValue("Missing.Speed");
            row.CreateCell(1).SetCellValue("Float");
            var path = Path.Combine(_dir, "bad.xls");
            using (var stream = File.Create(path))
            {
                workbook.Write(stream);
            }

            Assert.Throws<FormatException>(() => OPCUATagManager.Instance.ImportOPCUATagDataFromExcel(Guid.NewGuid(), path));
        }
    }
}
