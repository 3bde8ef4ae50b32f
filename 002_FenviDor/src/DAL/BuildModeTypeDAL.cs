/*
 * Keeps a one-row settings table, BuildModeTypeInfo, in the project's SQLite database, holding a
 * build mode id and a remember-checked flag. CreateTable and UpgradeTo13442 work on a project
 * directory passed in, while every other method points SQLiteHelper at DALInit.TempProjectDir
 * before its query. The Updata methods first call IsValueBuildModeTypeTable and insert a row when
 * the table is empty, then update rowid 1, so the table is treated as holding a single row. The
 * Get methods read only the first returned row and fall back to a default when there is none.
 */
using FenviDor.Utility;
using DirectoryName = ICSharpCode.Core.DirectoryName;
using System;
using System.Data;
using System.Data.SQLite;

namespace FenviDor.DAL
{
    public class BuildModeTypeDAL
    {
        /// <summary>
        /// Name passed to DALInit.IsTableExists and IsColumnExists; the SQL strings spell the table
        /// name out literally, so a rename must change both.
        /// </summary>
        public const string BuildModeTypeTableName = "BuildModeTypeInfo";

        /// <summary>
        /// 创建表
        /// </summary>
        public static bool CreateTable(string projectDir)
        {
            bool created = false;
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                if (!DALInit.IsTableExists(BuildModeTypeTableName))
                {
                    // BuildModeTypeId has no NOT NULL, so a row added by AddBuildModeChecked
                    // leaves it NULL, while IsRememberChecked must always be given a value.
                    SQLiteHelper.ExecuteSql(@"CREATE TABLE BuildModeTypeInfo ([BuildModeTypeId] NVARCHAR[50],[IsRememberChecked] BOOLEAN NOT NULL)");
                }

                // True whenever the connection string is set, whether the table was just created
                // or already existed; false only when SetConnectString fails.
                created = true;
            }

            return created;
        }

        /// <summary>
        /// 添加信息
        /// </summary>
        public static bool AddBuildModeTypeInfo(string modeId, bool isChecked)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string strSql = "INSERT INTO BuildModeTypeInfo (BuildModeTypeId,IsRememberChecked)  values(@BuildModeTypeId,@IsRememberChecked)";
                SQLiteParameter[] parameters = {
				                                SQLiteHelper.MakeSQLiteParameter("@BuildModeTypeId", System.Data.DbType.String, modeId),
				                                SQLiteHelper.MakeSQLiteParameter("@IsRememberChecked", System.Data.DbType.Boolean, isChecked)
			                                   };
                // True only when at least one row was inserted.
                result = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }

            return result;
        }

        /// <summary>
        /// 修改信息
        /// </summary>
        public static bool UpdataBuildModeTypeInfo(string modeId, bool isCheck = false)
        {
            // On an empty table the insert stores both modeId and isCheck; on a populated one
            // isCheck is ignored, because the UPDATE below sets only BuildModeTypeId.
            if (!IsValueBuildModeTypeTable())
            {
                AddBuildModeTypeInfo(modeId, isCheck);
            }

            // The row is always addressed as rowid 1, which SQLite gives the first row inserted
            // into an empty table without AUTOINCREMENT.
            int rowId = 1;
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = "UPDATE BuildModeTypeInfo SET BuildModeTypeId=@BuildModeTypeId WHERE rowid=@rowid";
                SQLiteParameter[] parameters = {
				                                SQLiteHelper.MakeSQLiteParameter("@rowid", System.Data.DbType.Int32, rowId),
                                                SQLiteHelper.MakeSQLiteParameter("@BuildModeTypeId", System.Data.DbType.String, modeId)
			                                   };
                // False when no row has rowid 1 or the connection cannot be set.
                result = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }
            return result;
        }

        /// <summary>
        /// 查询信息
        /// </summary>
        public static int GetBuildModeTypeInfo()
        {
            // 2 is returned when the connection fails, the table is empty or the first row's id is
            // NULL, for example after only AddBuildModeChecked has inserted a row.
            int type = 2;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                System.Data.DataTable info = SQLiteHelper.GetDataTable("SELECT * FROM BuildModeTypeInfo");
                if (info != null && info.Rows.Count > 0 && info.Rows[0]["BuildModeTypeId"] != DBNull.Value)
                {
                    // The stored text must parse as an integer, e.g. "3" gives 3; any other text
                    // makes Convert.ToInt32 throw a FormatException, which is not caught here.
                    type = System.Convert.ToInt32(info.Rows[0]["BuildModeTypeId"].ToString());
                }
            }
            return type;
        }
        /// <summary>
        /// 判断BuildModeTypeInfo表中是否有值
        /// </summary>
        public static bool IsValueBuildModeTypeTable()
        {
            // False both for an empty table and when the connection cannot be set, so the Updata
            // methods insert a row in either case.
            bool result = false;
            DataTable brandTypeInfo = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                brandTypeInfo = SQLiteHelper.GetDataTable("SELECT * FROM BuildModeTypeInfo");
                if (brandTypeInfo != null)
                {
                    if (brandTypeInfo.Rows.Count > 0)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        public static bool AddBuildModeChecked(bool isCheck)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                // Only the flag is written; BuildModeTypeId in this new row stays NULL, so
                // GetBuildModeTypeInfo returns its default of 2 for it.
                string strSql = "INSERT INTO BuildModeTypeInfo (IsRememberChecked)  values(@IsRememberChecked)";
                SQLiteParameter[] parameters = {
                                                SQLiteHelper.MakeSQLiteParameter("@IsRememberChecked", System.Data.DbType.Boolean, isCheck)
                                               };
                result = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }

            return result;
        }

        public static bool UpdataBuildModeChecked(bool isCheck, int rowid = 1)
        {
            // Same ensure-then-update steps as UpdataBuildModeTypeInfo; on an empty table the
            // inserted row gets rowid 1, which matches the default rowid argument.
            if (!IsValueBuildModeTypeTable())
            {
                AddBuildModeChecked(isCheck);
            }

            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = "UPDATE BuildModeTypeInfo SET IsRememberChecked=@IsRememberChecked WHERE rowid=@rowid";
                SQLiteParameter[] parameters = {
                                                SQLiteHelper.MakeSQLiteParameter("@rowid", System.Data.DbType.Int32, rowid),
                                                SQLiteHelper.MakeSQLiteParameter("@IsRememberChecked", System.Data.DbType.Boolean, isCheck)
                                               };
                result = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }
            return result;
        }

        public static bool GetBuildModeChecked()
        {
            bool flag = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                System.Data.DataTable info = SQLiteHelper.GetDataTable("SELECT * FROM BuildModeTypeInfo");
                if (info != null && info.Rows.Count > 0)
                {
                    // Reads the first row's flag through its string form; Convert.ToBoolean
                    // accepts "True" or "False" in any case and throws FormatException on other
                    // text, uncaught here.
                    flag = System.Convert.ToBoolean(info.Rows[0]["IsRememberChecked"].ToString());
                }
            }
            return flag;
        }

        /// <summary>
        /// Brings an older project database up to the schema that has IsRememberChecked, working on
        /// the given projectDir rather than DALInit.TempProjectDir.
        /// </summary>
        public static void UpgradeTo13442(DirectoryName projectDir)
        {
            // Any exception from the connection, the column check or the ALTER is swallowed, so
            // the upgrade never stops its caller.
            try
            {
                if (SQLiteHelper.SetConnectString(projectDir))
                {
                    var sb = new System.Text.StringBuilder();

                    // SQLite allows adding a NOT NULL column only with a non-null default, hence
                    // DEFAULT 'FALSE'; existing rows take that default.
                    if (!DALInit.IsColumnExists(BuildModeTypeTableName, "IsRememberChecked"))
                        sb.Append("ALTER TABLE BuildModeTypeInfo ADD COLUMN [IsRememberChecked] BOOLEAN DEFAULT 'FALSE' NOT NULL;");

                    // SQL runs only when a statement was appended, so a table that already has the
                    // column is left untouched.
                    if (!string.Empty.Equals(sb.ToString()))
                        SQLiteHelper.ExecuteSql(sb.ToString());
                }
            }
            catch
            {
            }
        }
    }
}
