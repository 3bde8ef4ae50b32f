using System;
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
    /// (InternationalDAL.CopyTableToDatabase).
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
    }
}
