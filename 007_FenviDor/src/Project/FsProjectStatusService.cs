using System.Data;
using System.Data.SQLite;
using Torvoto.Annotations;
using FenviDor.DAL;
using FenviDor.Utility;
using DirectoryName = Torvoto.DirectoryName;

namespace FenviDor.Project
{
    /// <summary>
    /// Keeps whether a project has been prepared as a row of the SystemSetting table in the project's database, so the
    /// state stays with the project between sessions until it is marked not prepared again or the database is reset
    /// (a new database has no such row). A project without a database is not prepared, and marking it creates none.
    /// </summary>
    public class FsProjectStatusService : IFsProjectStatusService
    {
        private const string PreparedKey = "ProjectPrepared";

        public bool IsProjectPrepared([NotNull] DirectoryName projectDirectory)
        {
            return SQLiteHelper.SetConnectString(projectDirectory) && DALInit.IsTableExists("SystemSetting")
                && SQLiteHelper.GetSingle("SELECT ParameterValue FROM SystemSetting WHERE ParameterKey = @ParameterKey", Key()) != null;
        }

        public void MarkProjectNotPrepared([NotNull] DirectoryName projectDirectory)
        {
            if (SQLiteHelper.SetConnectString(projectDirectory) && DALInit.IsTableExists("SystemSetting"))
                SQLiteHelper.ExecuteSql("DELETE FROM SystemSetting WHERE ParameterKey = @ParameterKey", Key());
        }

        public void MarkProjectPrepared([NotNull] DirectoryName projectDirectory)
        {
            if (SQLiteHelper.IsDBFileExist(projectDirectory) && !IsProjectPrepared(projectDirectory) && SystemSettingDAL.CreateTable(projectDirectory))
                SQLiteHelper.ExecuteSql("INSERT INTO SystemSetting (ParameterKey, ParameterValue) VALUES (@ParameterKey, 'true')", Key());
        }

        private static SQLiteParameter Key()
        {
            return SQLiteHelper.MakeSQLiteParameter("@ParameterKey", DbType.String, PreparedKey);
        }
    }
}
