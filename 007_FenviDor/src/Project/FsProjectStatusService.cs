using System.Data;
using System.Data.SQLite;
using Torvoto.Annotations;
using FenviDor.DAL;
using FenviDor.Utility;
using DirectoryName = Torvoto.DirectoryName;

namespace FenviDor.Project
{
    /// <summary>
    /// Keeps which project is not prepared yet, a project just made from a template (the new-project wizard marks it),
    /// as a row of the SystemSetting table in the project's database, until FsProjectService has run the template
    /// handler on it and marks it prepared. Every other project, one that an earlier version wrote included (it has no
    /// such row), counts as prepared; a project without a database is not marked.
    /// </summary>
    public class FsProjectStatusService : IFsProjectStatusService
    {
        private const string PreparedKey = "ProjectPrepared";

        public bool IsProjectPrepared([NotNull] DirectoryName projectDirectory)
        {
            return !(SQLiteHelper.SetConnectString(projectDirectory) && DALInit.IsTableExists("SystemSetting")
                && SQLiteHelper.GetSingle("SELECT ParameterValue FROM SystemSetting WHERE ParameterKey = @ParameterKey AND ParameterValue = @ParameterValue", Key(), NotPrepared()) != null);
        }

        public void MarkProjectNotPrepared([NotNull] DirectoryName projectDirectory)
        {
            if (SQLiteHelper.IsDBFileExist(projectDirectory) && IsProjectPrepared(projectDirectory) && SystemSettingDAL.CreateTable(projectDirectory))
                SQLiteHelper.ExecuteSql("INSERT INTO SystemSetting (ParameterKey, ParameterValue) VALUES (@ParameterKey, @ParameterValue)", Key(), NotPrepared());
        }

        public void MarkProjectPrepared([NotNull] DirectoryName projectDirectory)
        {
            if (SQLiteHelper.SetConnectString(projectDirectory) && DALInit.IsTableExists("SystemSetting"))
                SQLiteHelper.ExecuteSql("DELETE FROM SystemSetting WHERE ParameterKey = @ParameterKey", Key());
        }

        private static SQLiteParameter NotPrepared()
        {
            return SQLiteHelper.MakeSQLiteParameter("@ParameterValue", DbType.String, "false");
        }

        private static SQLiteParameter Key()
        {
            return SQLiteHelper.MakeSQLiteParameter("@ParameterKey", DbType.String, PreparedKey);
        }
    }
}
