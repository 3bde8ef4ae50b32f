using System;
using System.IO;
using System.Linq;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.HMI.AlarmAndEventItems;
using FenviDor.HMI.ImportExportNew;
using FenviDor.Hmi.Components.Text;
using FenviDor.Progress;
using FenviDor.Workbench;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>058's alarm-and-event import: a workbook's rows into the project database's alarm table.</summary>
    [Collection("IDE host")]
    public class AlarmAndEventImportTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fenvidor-alarms-" + Guid.NewGuid().ToString("N"));

        public AlarmAndEventImportTests()
        {
            Directory.CreateDirectory(_dir);
            // the import shows the host's wait dialog (a WPF window; Mono has no WPF)
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator())
                .RegisterInstance<IAsynchronousWaitDialog>(new NoWaitDialog());
            Assert.True(DALInit.InitDBFile(_dir));
            // the alarm table and the columns later versions add to it, as the project updater brings a database up to date
            Assert.True(AlarmAndEventInfoDAL.CreateTable(_dir));
            var dir = new ICSharpCode.Core.DirectoryName(_dir);
            IncrementalDAL.UpgradeTo11744(_dir);
            IncrementalDAL.UpgradeTo11857(_dir);
            IncrementalDAL.UpgradeTo11866(_dir);
            IncrementalDAL.UpgradeTo12213(dir);
            IncrementalDAL.UpgradeTo12490(dir);
            IncrementalDAL.UpgradeTo12678(dir);
            IncrementalDAL.UpgradeTo13557(_dir);
            IncrementalDAL.UpgradeTo13653(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>A row of the first layout (no version mark): every cell written, as the export writes them.</summary>
        private static void Item(ISheet sheet, int index, string sn, string text, string group)
        {
            var row = sheet.CreateRow(index);
            for (var i = 0; i <= 66; i++)
                row.CreateCell(i).SetCellValue("");
            row.GetCell(0).SetCellValue(sn);
            row.GetCell(1).SetCellValue(text);
            row.GetCell(3).SetCellValue(group);
            row.GetCell(25).SetCellValue("True");
            row.GetCell(27).SetCellValue("30");
        }

        [Fact]
        public void RowsBelowTheSplitMarkGoIntoTheAlarmTableAndATypedTextIsKeptAsTheRowsOwn()
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("Alarms");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("Alarms");
            sheet.CreateRow(1).CreateCell(0).SetCellValue("Devices");
            sheet.CreateRow(2).CreateCell(0).SetCellValue("$");
            sheet.CreateRow(3).CreateCell(0).SetCellValue("Header");
            sheet.CreateRow(4).CreateCell(0).SetCellValue("Header");
            Item(sheet, 5, "7", "Oil pressure low", "2");
            Item(sheet, 6, "8", "", "3");
            var file = Path.Combine(_dir, "alarms.xlsx");
            using (var stream = File.Create(file))
                book.Write(stream);

            Assert.True(new AlarmAndEventImportExcel().Import(file, out var count));

            Assert.Equal(2, count);
            var typed = AlarmAndEventDetailInfoBLL.GetAlarmAndEventInfoByGroupId(2).Single();
            Assert.Equal(7, typed.SN);
            Assert.Equal("Oil pressure low", typed.LanguageTextA);
            Assert.Equal(TextUsingType.Tag, typed.UsingType);
            Assert.True(typed.IsBuzzer);
            Assert.Equal(30, typed.Duration);
            // a row without a first text keeps the record's default text source
            Assert.Equal(TextUsingType.None, AlarmAndEventDetailInfoBLL.GetAlarmAndEventInfoByGroupId(3).Single().UsingType);
            Assert.Equal(8, AlarmAndEventDetailInfoBLL.GetMaxSN());
        }

        private sealed class NoWaitDialog : IAsynchronousWaitDialog
        {
            public IProgressMonitor ShowWaitDialog(string titleName, bool allowCancel = false, bool topMost = false) => new ProgressMonitor();
            public int ShowDialogCount() => 0;
            public void ShowWaitDialogForAsyncOperation(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false) => asyncOperation(new ProgressMonitor());
            public IProgressMonitor ShowWaitDialogForAsyncOperation2(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false)
            {
                var monitor = new ProgressMonitor();
                asyncOperation(monitor);
                return monitor;
            }
        }
    }
}
