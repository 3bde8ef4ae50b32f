using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FenviDor.DAL;
using FenviDor.HMI;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using NPOI.HSSF.UserModel;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>034's operation-record settings: the sheet the export writes is read back by the import into the
    /// project database's operation-record tables.</summary>
    [Collection("IDE host")]
    public class OperationRecordExcelRoundTripTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fenvidor-oprecord-" + Guid.NewGuid().ToString("N"));

        public OperationRecordExcelRoundTripTests()
        {
            Directory.CreateDirectory(_dir);
            // a resource text is its key's last part, as an English one ("${res:FenviDor.OperationRecord.Log.WindowName}": "WindowName")
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator())
                .RegisterInstance(Fake.Of<IStringParser>((name, args) => ((string)args[0]).TrimEnd('}').Split('.').Last()));
            Assert.True(DALInit.InitDBFile(_dir));
            Assert.True(OperationRecordDAL.CreateTable(_dir));
            SQLiteHelper.ExecuteSql("INSERT INTO WindowsInfo (WindowId, Name, FullName, WindowType, OrderId) VALUES ('w1', 'Main', '1-Main', 'Basic', 1)");
            SQLiteHelper.ExecuteSql("INSERT INTO OperationRecordComponent (Id, ComponentId, Name, FullName, Enable, IsRecordChanges, GraphicType, WindowId) "
                + "VALUES (1, 'c1', 'SW_1', 'SW_1', 'True', 'False', 'Switch', 'w1')");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void TheExportedSheetImportsBackIntoTheRecordTables()
        {
            var info = new OperationRecordInfo
            {
                operationList = new List<OperationRecordExcel>
                {
                    new OperationRecordExcel { WindowFullName = "1-Main", WindowType = "Basic", ComponentName = "SW_1", ComponentFullName = "SW_1",
                        Enable = "不启用", RecordChanges = "不记录", GraphicType = "Switch", LanguageA = "Pump on", LanguageB = "泵开" },
                },
            };
            // the workbook the export writes (the export's own save dialog is WPF's)
            var book = (HSSFWorkbook)typeof(OperationRecordInfo).GetMethod("ExportExcel", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(info, new object[] { info.operationList });
            var file = Path.Combine(_dir, "records.xls");
            using (var stream = File.Create(file))
                book.Write(stream);

            info.OperationRecordDataImport(file, out var result);

            Assert.True(result.Item2, result.Item1);
            Assert.Equal(1, result.Item4);
            var component = OperationRecordDAL.LoadRecordComponent("w1").Rows[0];
            Assert.Equal("False", component["Enable"].ToString());
            var texts = OperationRecordDAL.LoadRecordTextLib("c1").Rows.Cast<System.Data.DataRow>()
                .OrderBy(r => Convert.ToInt32(r["LanguageSN"])).Select(r => r["LanguageSN"] + ":" + r["Description"]);
            Assert.Equal(new[] { "1:Pump on", "2:泵开" }, texts);
        }
    }
}
