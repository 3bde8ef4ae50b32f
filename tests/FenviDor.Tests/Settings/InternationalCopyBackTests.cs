using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using FenviDor.DAL;
using FenviDor.Tests.Programs;
using FenviDor.Utility;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>
    /// 052's International command: the alarm texts are read from the database copy the translation works on
    /// (GetListByGroupIdSpecifyPath), and the copy's alarm table replaces the project's when the dialog is applied
    /// (InternationalDAL.CopyTableToDatabase); the dialog (InternationalConfigViewModel) writes the texts edited in it
    /// into the copies before it closes.
    /// </summary>
    [Collection("IDE host")]
    public class InternationalCopyBackTests
    {
        private readonly string _project = MonoProcess.NewFolder();
        private readonly string _copy = MonoProcess.NewFolder();

        public InternationalCopyBackTests()
        {
            foreach (var dir in new[] { _project, _copy })
            {
                Directory.CreateDirectory(dir);
                Assert.True(DALInit.InitDBFile(dir));
                Assert.True(AlarmAndEventInfoDAL.CreateTable(dir));
            }
        }

        private static string Database(string dir)
        {
            return SQLiteHelper.FileName(dir);
        }

        private static void Insert(string dir, int sn, string text, int group)
        {
            using (var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = Database(dir) }.ConnectionString))
            using (var command = new SQLiteCommand("INSERT INTO AlarmAndEventDetailInfo (Id, SN, LanguageTextA, GroupId, UrgencyLevel) VALUES (@Id, @SN, @Text, @Group, 'High')", connection))
            {
                connection.Open();
                command.Parameters.Add(SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, Guid.NewGuid()));
                command.Parameters.Add(SQLiteHelper.MakeSQLiteParameter("@SN", DbType.Int32, sn));
                command.Parameters.Add(SQLiteHelper.MakeSQLiteParameter("@Text", DbType.String, text));
                command.Parameters.Add(SQLiteHelper.MakeSQLiteParameter("@Group", DbType.Int32, group));
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void TheTranslatedAlarmTextsOfTheCopyReplaceTheProjectsOnes()
        {
            Insert(_project, 1, "油压低", 2);
            Insert(_copy, 1, "Oil pressure low", 2);
            Insert(_copy, 2, "Pump stopped", 3);

            var copied = AlarmAndEventInfoDAL.GetListByGroupIdSpecifyPath(0, Database(_copy));
            InternationalDAL.CopyTableToDatabase(Database(_project), Database(_copy));
            var project = AlarmAndEventInfoDAL.GetListByGroupIdSpecifyPath(0, Database(_project));

            Assert.Equal(new object[] { "Oil pressure low", "Pump stopped" }, new[] { copied.Rows[0]["LanguageTextA"], copied.Rows[1]["LanguageTextA"] });
            Assert.Equal(2, project.Rows.Count);
            Assert.Equal("Oil pressure low", project.Rows[0]["LanguageTextA"]);
            Assert.Equal("Pump stopped", Assert.Single(AlarmAndEventInfoDAL.GetListByGroupIdSpecifyPath(3, Database(_project)).Rows.Cast<DataRow>())["LanguageTextA"]);
        }

        [Fact]
        public void TheDialogWritesTheEditedTextsIntoTheCopiesBeforeItCloses()
        {
            // As the host's start: the text library file is read through the logging service.
            global::Torvoto.Infrastructure.EnterpriseLibrary.DependencyResolverStartup.Start();
            Insert(_copy, 1, "油压低", 2);
            var library = Path.Combine(_copy, "TextLibConfigInfo.cfg");
            var text = new FenviDor.HMI.LanguageTextInfoDto { LanguageSN = 1, LanguageText = "启动" };
            var state = new FenviDor.HMI.TextStatusInfoDto { SN = 0, LanguageTextInfos = new List<FenviDor.HMI.LanguageTextInfoDto> { text } };
            var item = new FenviDor.HMI.TextItemInfoDto { Name = "Start", TextStatusInfos = new List<FenviDor.HMI.TextStatusInfoDto> { state } };
            var config = FenviDor.HMI.TextLibConfigInfoDto.Default();
            config.TextItemInfos.Add(item);
            DataContractSerializerHelper.SaveDto(config, library);
            var dialog = new FenviDor.HMI.InternationalConfigViewModel(_copy, null, AlarmAndEventInfoDAL.GetListByGroupIdSpecifyPath(0, Database(_copy)),
                null, Database(_copy), new string[0], library);

            dialog.AlarmAndEventTexts.Rows[0]["LanguageTextA"] = "Oil pressure low";
            Assert.Equal("启动", dialog.LibraryTexts.Single().Text);
            dialog.LibraryTexts.Single().Text = "Start";
            dialog.Apply();

            Assert.Equal("Oil pressure low", AlarmAndEventInfoDAL.GetListByGroupIdSpecifyPath(0, Database(_copy)).Rows[0]["LanguageTextA"]);
            Assert.Equal("Start", DataContractSerializerHelper.LoadDto<FenviDor.HMI.TextLibConfigInfoDto>(library).TextItemInfos[0].TextStatusInfos[0].LanguageTextInfos[0].LanguageText);
        }
    }
}
